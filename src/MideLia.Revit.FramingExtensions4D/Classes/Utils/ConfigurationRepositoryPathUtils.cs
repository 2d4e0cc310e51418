using System.IO;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The configuration folders of the framing tools in the user's roaming application data:
    /// a folder shared by all tools of the product ("Common"), the framing tool's own folder
    /// (product\sub-product) and, below it, the frame configurations. Each folder is created
    /// when missing.
    /// </summary>
    public static class ConfigurationRepositoryPathUtils
    {
        public const string CommonToolFolderName = "Common";
        public const string FramingConfigurationsFolderName = "Framing Configurations";

        /// <summary>
        /// roaming\product\Common: configurations every tool of the product reads (marks, shop
        /// drawings).
        /// </summary>
        public static string GetPathToCommonToolFolder()
        {
            return ApplicationData.GetApplicationDataAndToolFolder(CommonToolFolderName, true);
        }

        /// <summary>
        /// roaming\product\sub-product: the framing tool's own folder.
        /// </summary>
        public static string GetFramingToolsMainToolFolder()
        {
            var folder = ApplicationData.GetApplicationDataAndToolFolder();
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// The folder holding the frame configurations, one subfolder per configuration.
        /// </summary>
        public static string GetPathToFramingConfigurations()
        {
            var folder = Path.Combine(GetFramingToolsMainToolFolder(), FramingConfigurationsFolderName);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}

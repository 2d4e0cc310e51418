using System.IO;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>
    /// Folders of the content the framing tool uses, below its content library.
    /// </summary>
    public static class FramingStartupUtils
    {
        /// <summary>
        /// The folder of the workshop library (grid annotation and gravity point families): the
        /// "Workshop" folder of the unit system's content library.
        /// </summary>
        public static string GetWorkshopGridAndGravityPointMainLibraryFilesLocation()
        {
            return Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial() ?? string.Empty, "Workshop");
        }
    }
}

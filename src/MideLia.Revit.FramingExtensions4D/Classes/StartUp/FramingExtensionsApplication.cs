using System.IO;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Ribbon;
using MideLia.Utilities.AppDomainUtils;
using MideLia.Utilities.Properties;

namespace MideLia.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>
    /// What the host calls when it starts and stops: the add-in settings, the content library path
    /// and the ribbon.
    /// </summary>
    public class FramingExtensionsApplication : IExternalApplication
    {
        public const string LibraryDisplayName = "Framing";

        public static string AddinFolder => Path.GetDirectoryName(typeof(FramingExtensionsApplication).Assembly.Location);

        public Result OnStartup(UIControlledApplication application)
        {
            // The add-in's README, shipped beside the assembly, is its help.
            ConfigAppDomain.InitAppDomain(application.ControlledApplication.Language.ToString(),
                MideLia.Utilities.Properties.Resources.ApplicationData_ProductC9, MideLia.Utilities.Properties.Resources.ApplicationData_SubProductC9,
                Path.Combine(AddinFolder, "README.md"));

            string libraryPath = Path.Combine(AddinFolder, "Library");
            ConfigAppDomain.SetComponentLibaryPath(libraryPath);
            ApplicationData.SetLibraryPaths(application, LibraryDisplayName, libraryPath);

            FramingRibbon.Create(application);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            ApplicationData.RemoveFromLibraryPath(application, LibraryDisplayName);
            return Result.Succeeded;
        }
    }
}

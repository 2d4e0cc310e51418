using System.IO;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Smart Assemblies (job 12): the settings tree of the Smart Assemblies settings, read from and
    /// saved (on OK) to their file in the dimensioning configuration folder.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class SmartAssembliesCommand : IExternalCommand
    {
        /// <summary>Name (and file name) the settings are saved under.</summary>
        public const string SettingsName = "SmartAssembliesSettings";

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            string file = Path.Combine(GLOBAL_PARAMETERS.GetDimensioningConfigPath(), SettingsName + ".xml");
            var settings = ApplicationData.DeserializeXmlFromPath(typeof(SmartAssembliesSettingsVM), file, false) as SmartAssembliesSettingsVM
                           ?? new SmartAssembliesSettingsVM { ConfigurationName = SettingsName };
            return ShowWindow(settings) ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Kept apart, and not inlined, so that the command type loads where WPF doesn't.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ShowWindow(SmartAssembliesSettingsVM settings)
        {
            var window = new TreeConfigMainWindow();
            TreeConfigWindowHelper.SetTemplateDictionaries(window);
            window.BindCurrentConfig(new SmartAssembliesTreeWindowVM(settings));
            if (window.ShowDialog() != true)
            {
                return false;
            }
            settings.Persist(SettingsName);
            return true;
        }
    }
}

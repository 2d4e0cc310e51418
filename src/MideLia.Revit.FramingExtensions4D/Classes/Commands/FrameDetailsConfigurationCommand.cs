using System.Runtime.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.FramingExtensions4D.Forms.FramingMissingTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Frame Details Configuration (job 8): the window of the details Frame places on the frames
    /// of the framing configuration Frame uses (the default one), whose details configuration has
    /// that configuration's name (a new one when none is saved): details on plates, holes on
    /// plates, details on studs and additional details (DefaultFrameInfoWPF), built with the tool
    /// of the framing configuration's type, with the detail types (generic models) of the
    /// project. Detail types the project lacks are reported by
    /// FrameCongihurationMissingTypesValidator.DetailsConfigurationChanged. OK writes the tabs
    /// back (DefaultFrameInfoWPF.UpdateDetails) and saves the configuration where Frame reads it
    /// (FrameDetailsConfigurationRepository).
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class FrameDetailsConfigurationCommand : FramingCommandBase
    {
        protected override string Caption => "Frame Details Configuration";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            if (!(DefaultConfigurationName.GetCurrentConfig() is FrameConfigurationInfo framing))
            {
                message = "No framing configuration is saved.";
                return Result.Cancelled;
            }
            FrameDetailsConfiguration configuration = OpenedConfiguration(framing);
            // The document's detail types, as the command's start collected them.
            BeamTypesCahce details = GLOBAL_SETTINGS.GlobalDetailsStatic;
            // The report lists what this check finds missing.
            FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x?.FramingUid == configuration.GUID);
            configuration.IsValid = FrameDetailsConfigurationUtils.IsAllTypesValid(configuration, details);
            SetToolState(framing);
            return ShowWindow(uiDoc.Document, configuration, details, framing.DefaultCommonFramingSettings.ConfigType);
        }

        /// <summary>
        /// The details configuration of the framing configuration's name, or a new one of that name.
        /// </summary>
        public static FrameDetailsConfiguration OpenedConfiguration(FrameConfigurationInfo framing)
        {
            return FrameDetailsConfigurationRepository.GetRepository().GetConfiguration(framing.ConfigurationName)
                   ?? new FrameDetailsConfiguration { ConfigurationName = framing.ConfigurationName };
        }

        /// <summary>
        /// Kept apart, and not inlined, so that the command type loads where WPF doesn't.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Result ShowWindow(Document doc, FrameDetailsConfiguration configuration, BeamTypesCahce details, ConfigurationType ct)
        {
            var window = new MainWindow();
            window.OpenningConfigurationChanged = new FrameCongihurationMissingTypesValidator(window, doc).DetailsConfigurationChanged;
            window.WPF = new DefaultFrameInfoWPF(configuration, doc, details, window, GLOBAL_STATE.FRAME_HOST_TYPE, ct, null,
                GLOBAL_STATE.GetCurrentStructuralMaterialType());
            // The tabs are made collapsed, for a tree that shows one at a time; this window shows all four.
            foreach (var tab in window.WPF.TreeTabs)
            {
                tab.IsVisible = true;
            }
            window.BindCurrentConfig(null, GLOBAL_STATE.GetCurrentStructuralMaterialType(), null, null, ct);
            // The window shows the one configuration: Save saves it as OK does; it can't be saved
            // under another name, renamed or deleted, as Frame finds it by its name.
            window.cbConfigs.ItemsSource = new[] { configuration };
            window.cbConfigs.SelectedItem = configuration;
            window.configurationControl.btSave.Click += (s, e) => Save(window.WPF, doc, configuration);
            window.configurationControl.btSaveAs.IsEnabled = false;
            window.configurationControl.btRename.IsEnabled = false;
            window.configurationControl.btDelete.IsEnabled = false;
            if (window.ShowDialog() != true)
            {
                return Result.Cancelled;
            }
            Save(window.WPF, doc, configuration);
            return Result.Succeeded;
        }

        private static void Save(DefaultFrameInfoWPF tabs, Document doc, FrameDetailsConfiguration configuration)
        {
            tabs.UpdateDetails(doc);
            FrameDetailsConfigurationRepository.Persist(configuration);
        }
    }
}

using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation;
using MideLia.Revit.FramingExtensions4D.Forms;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Framing Configurations (job 8): the framing configuration window with the saved
    /// configurations of the current unit system, each checked against the project's framing
    /// types; a configuration that names types the project lacks is reported by
    /// FrameCongihurationMissingTypesValidator, which may load them (hence the transaction). OK
    /// saves the chosen configuration.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class FramingConfigurationsCommand : FramingCommandBase
    {
        protected override string Caption => "Framing Configurations";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            WallPlusConfigRepository repository = WallPlusConfigRepository.GetConfigurationsRepository();
            // Each configuration is checked for the member types it names, so the window reports
            // the ones the project lacks.
            var types = new BeamTypesCahce();
            types.Fill(uiDoc.Document, BuiltInCategory.OST_StructuralFraming);
            foreach (FrameConfigurationInfo configuration in repository.Configurations.Select(x => x.Item))
            {
                configuration.IsValid = configuration.IsAllTypesValid(uiDoc.Document, types, types);
            }
            return ShowWindow(uiDoc.Document, repository);
        }

        /// <summary>
        /// Kept apart, and not inlined, so that the command type loads where WPF doesn't.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Result ShowWindow(Document doc, WallPlusConfigRepository repository)
        {
            var window = new MainWindow();
            new FrameCongihurationMissingTypesValidator(window, doc);
            window.cbConfigs.ItemsSource = repository.Configurations.Select(x => x.Item).ToList();
            window.cbConfigs.SelectedIndex = 0;
            if (window.ShowDialog() != true)
            {
                return Result.Cancelled;
            }
            repository.Persist(window.cbConfigs.SelectedItem as FrameConfigurationInfo, doc, null);
            return Result.Succeeded;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Factories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Filters;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Manager;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.Common.Messaging;
using MideLia.Revit.FramingDimensioning.Common.Providers;
using MideLia.Revit.FramingExtensions4D.Classes.Dimensions;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Providers;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewInitiliazers;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using Prism.Events;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Smart Dimensions (job 14): the configurations window (MainTreeViewModel) over the
    /// SmartDimensionConfigurationRepository; on Insert the picked elements, or the active view
    /// when none are picked, are measured with the chosen configuration and saved as a new
    /// dimension group.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class SmartDimensionsCommand : FramingCommandBase
    {
        /// <summary>Storage schema of the dimension groups (and the marks on their dimensions).</summary>
        public static readonly Guid DimensionGroupsSchemaId = new Guid("6B1F4C2E-3D8A-4E59-9C71-2A5E8F0D4B13");

        /// <summary>Storage schema of the text notes saved beside the dimension groups.</summary>
        public static readonly Guid TextNoteGroupsSchemaId = new Guid("C4A7D913-58E2-4B06-A1F3-7E2D9B6C0A85");

        private static readonly SchemaProvider DimensionGroupsSchema = new SchemaProvider(DimensionGroupsSchemaId, "SmartDimensionsGroups");

        protected override string Caption => "Smart Dimensions";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            MeasureConfiguration configuration = ChooseConfiguration(uiDoc.Document);
            if (configuration == null)
            {
                return Result.Cancelled;
            }
            Insert(uiDoc, configuration);
            return Result.Succeeded;
        }

        /// <summary>
        /// What Insert does: measures the elements the user picks, or the active view when none
        /// are picked, with the configuration and saves the dimensions and text notes as a group.
        /// </summary>
        public static Guid Insert(UIDocument uiDoc, MeasureConfiguration configuration)
        {
            List<Element> elements = uiDoc.Selection.PickObjects(ObjectType.Element, "Select the elements to dimension (none: the whole view)")
                .Select(uiDoc.Document.GetElement).ToList();
            return Manager(uiDoc, elements).Insert(elements, configuration, new ElementMeasurerGeneric(uiDoc), new ElementMeasureBuilderFactory());
        }

        /// <summary>
        /// The manager of the dimension groups the user picks (any of their dimensions).
        /// </summary>
        internal static DimensionManager PickGroups(UIDocument uiDoc, string prompt)
        {
            return Manager(uiDoc, uiDoc.Selection.PickObjects(ObjectType.Element, new DimensionFilter(DimensionGroupsSchema), prompt)
                .Select(uiDoc.Document.GetElement));
        }

        private static DimensionManager Manager(UIDocument uiDoc, IEnumerable<Element> picked)
        {
            var viewProvider = new ActiveViewProvider(uiDoc);
            return new DimensionManager(new SelectedDimensionGroupsRepository(picked, DimensionGroupsSchema),
                new DimensionGroupRepository(viewProvider, DimensionGroupsSchema),
                new DimensionGroupRepository(viewProvider, new SchemaProvider(TextNoteGroupsSchemaId, "SmartDimensionsTextNotes")),
                new TaskDialogMessenger());
        }

        /// <summary>
        /// The configuration chosen in the window, null when it is closed without Insert. Kept
        /// apart, and not inlined, so that the command type loads where WPF doesn't.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static MeasureConfiguration ChooseConfiguration(Document doc)
        {
            var eventAggregator = new EventAggregator();
            var window = new TreeConfigMainWindow();
            TreeConfigWindowHelper.SetTemplateDictionaries(window);
            var tree = new TreeViewModel(eventAggregator);
            var selection = new TreeConfigurationSelectionViewModel(window, tree, new ConfigurationSettingsMainViewModel(eventAggregator),
                SmartDimensionConfigurationRepository.GetRepository(doc),
                new MeasureConfigurationByIdProvider(SmartDimensionConfigurationRepository.GetDefaultConfiguration(doc)),
                new DefaultMeasureConfigurationFactory(doc), eventAggregator, true);
            var main = new MainTreeViewModel(window, tree, selection, new ViewPositionInitializer(), eventAggregator);
            return main.ShowView() ? selection.SelectedMeasureConfiguration.Model : null;
        }
    }
}

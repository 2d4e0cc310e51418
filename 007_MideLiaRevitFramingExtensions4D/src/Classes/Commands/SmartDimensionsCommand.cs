using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Common.ValueProviders.Implementations;
using MideLia.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Factories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Manager;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.Common.Messaging;
using MideLia.Revit.FramingDimensioning.Common.Providers;
using MideLia.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Smart Dimensions: rebuilds every dimension group stored in the active view with the
    /// configuration it was made with (DimensionManager.UpdateAll, in one transaction). The job's
    /// configurations window (Forms/FramingDimensioning, MainTreeViewModel.ShowView) is not in the
    /// build yet, so the button runs the rebuild, the part of the job that runs without it.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class SmartDimensionsCommand : IExternalCommand
    {
        /// <summary>Storage schema of the dimension groups (and the marks on their dimensions).</summary>
        public static readonly Guid DimensionGroupsSchemaId = new Guid("6B1F4C2E-3D8A-4E59-9C71-2A5E8F0D4B13");

        /// <summary>Storage schema of the text notes saved beside the dimension groups.</summary>
        public static readonly Guid TextNoteGroupsSchemaId = new Guid("C4A7D913-58E2-4B06-A1F3-7E2D9B6C0A85");

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            var viewProvider = new ActiveViewProvider(uiDoc);
            var dimensionGroups = new DimensionGroupRepository(viewProvider, new SchemaProvider(DimensionGroupsSchemaId, "SmartDimensionsGroups"));
            int groups = dimensionGroups.Get().Count();
            if (groups == 0)
            {
                TaskDialog.Show("Smart Dimensions", "The active view holds no dimension groups to rebuild.");
                return Result.Cancelled;
            }

            var textNoteGroups = new DimensionGroupRepository(viewProvider, new SchemaProvider(TextNoteGroupsSchemaId, "SmartDimensionsTextNotes"));
            // UpdateAll goes over the stored groups, not over a selection: no group IDs are needed.
            var manager = new DimensionManager(new SelectedDimensionGroupsRepository(Enumerable.Empty<Element>(), new SchemaProvider(DimensionGroupsSchemaId, "SmartDimensionsGroups")),
                dimensionGroups, textNoteGroups, new TaskDialogMessenger());
            var configurations = new ConfigurationFileRepository<MeasureConfiguration>(new QuickProvider<string>(ConfigurationFolder()));

            using (var transaction = new Transaction(uiDoc.Document, "Smart Dimensions"))
            {
                transaction.Start();
                manager.UpdateAll(configurations, new ElementMeasurerGeneric(viewProvider), new ElementMeasureBuilderFactory());
                transaction.Commit();
            }

            TaskDialog.Show("Smart Dimensions", $"{groups} dimension group(s) rebuilt.");
            return Result.Succeeded;
        }

        /// <summary>
        /// The Smart Dimensions configurations of the current unit system, in the add-in's folder
        /// of the user's application data.
        /// </summary>
        private static string ConfigurationFolder()
        {
            return Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "Shop Drawing Configurations", "Smart Dimensions",
                GLOBAL_PARAMETERS.CONF_PREFIX);
        }
    }
}

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Factories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using MideLia.Revit.FramingExtensions4D.Classes.Dimensions;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Update Dimensions (job 14): rebuilds the picked dimension groups with the configuration of
    /// the Smart Dimensions repository each was made with.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class UpdateDimensionsCommand : FramingCommandBase
    {
        protected override string Caption => "Update Dimensions";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            SmartDimensionsCommand.PickGroups(uiDoc, "Select the dimensions to update")
                .Update(SmartDimensionConfigurationRepository.GetRepository(uiDoc.Document), new ElementMeasurerGeneric(uiDoc), new ElementMeasureBuilderFactory());
            return Result.Succeeded;
        }
    }
}

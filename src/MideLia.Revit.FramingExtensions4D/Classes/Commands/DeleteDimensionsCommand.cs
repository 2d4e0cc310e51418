using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Delete Dimensions (job 14): deletes the picked dimension groups with their text notes.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class DeleteDimensionsCommand : FramingCommandBase
    {
        protected override string Caption => "Delete Dimensions";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            SmartDimensionsCommand.PickGroups(uiDoc, "Select the dimensions to delete").Delete();
            return Result.Succeeded;
        }
    }
}

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: registers the picked copies of frame members with their frame.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AddCopiedElementCommand : FramingCommandBase
    {
        protected override string Caption => "Add Copied Element";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return AddCopiedElementService.PromtToAddCopiedElement(uiDoc);
        }
    }
}

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: takes the picked external members out of their frame.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RemoveExternalFreeFrameElementCommand : FramingCommandBase
    {
        protected override string Caption => "Remove External Free Frame Element";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return new AddFreeExternalFrameElementService(uiDoc).PromtToRemoveExternalFreeFrameElement();
        }
    }
}

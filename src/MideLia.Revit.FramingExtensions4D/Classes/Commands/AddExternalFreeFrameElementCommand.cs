using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: adds the picked members of no frame to the frame of the stud picked next.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AddExternalFreeFrameElementCommand : FramingCommandBase
    {
        protected override string Caption => "Add External Free Frame Element";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return new AddFreeExternalFrameElementService(uiDoc).PromtToAddExternalFreeFrameElement();
        }
    }
}

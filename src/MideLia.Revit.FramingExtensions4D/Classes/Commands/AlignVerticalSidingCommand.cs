using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: aligns the vertical siding of one frame with that of another.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AlignVerticalSidingCommand : FramingCommandBase
    {
        protected override string Caption => "Align Vertical Siding";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return MultiHostAllignService.AllignVerticalSiding(uiDoc);
        }
    }
}

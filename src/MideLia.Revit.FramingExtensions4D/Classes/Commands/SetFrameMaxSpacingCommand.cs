using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: sets the maximum stud spacing of the picked stud's frame.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class SetFrameMaxSpacingCommand : FramingCommandBase
    {
        protected override string Caption => "Set Frame Max Spacing";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return MultiHostAllignService.SetFrameMaxSpacing(uiDoc);
        }
    }
}

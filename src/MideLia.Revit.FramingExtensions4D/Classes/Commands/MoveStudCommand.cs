using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: moves the picked studs by the distance asked, which their frame keeps.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class MoveStudCommand : FramingCommandBase
    {
        protected override string Caption => "Move Stud";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return MoveStudService.PromtToMoveStuds(uiDoc);
        }
    }
}

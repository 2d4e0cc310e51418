using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.TrimExtend;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: trims or extends a picked frame member to another member.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class TrimExtendCommand : FramingCommandBase
    {
        protected override string Caption => "Trim/Extend";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return new TrimExtendFrameElementService(uiDoc).PromtToTrimExtendFrameElement();
        }
    }
}

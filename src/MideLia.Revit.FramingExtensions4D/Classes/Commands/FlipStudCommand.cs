using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: turns the picked studs round and keeps the flip with their frame.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class FlipStudCommand : FramingCommandBase
    {
        protected override string Caption => "Flip Stud";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return FlipStudService.PromtToFlipStuds(uiDoc);
        }
    }
}

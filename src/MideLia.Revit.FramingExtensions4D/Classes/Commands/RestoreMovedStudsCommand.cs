using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: puts the moved studs of the picked frames back in their places.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RestoreMovedStudsCommand : FramingCommandBase
    {
        protected override string Caption => "Restore Moved Studs";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return MovedStudsRestoreService.PromtToRestoreMovedStuds(uiDoc);
        }
    }
}

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: builds the deleted studs of the picked frames again.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class RestoreDeletedStudsCommand : FramingCommandBase
    {
        protected override string Caption => "Restore Deleted Studs";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return DeletedStudRestoreService.PromtToRestoreDeletedStuds(uiDoc);
        }
    }
}

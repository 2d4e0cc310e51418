using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: deletes the copied members registered with the picked frames.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class DeleteCopiedElementsCommand : FramingCommandBase
    {
        protected override string Caption => "Delete Copied Elements";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return DeleteCopiedElementService.PromptToRestoreDeletedStuds(uiDoc);
        }
    }
}

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: deletes the picked studs from their frame, which keeps them deleted.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class DeleteStudCommand : FramingCommandBase
    {
        protected override string Caption => "Delete Stud";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return DeleteStudService.PromtToDeleteStuds(uiDoc);
        }
    }
}

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: lays the studs of the picked stud's frame out between two picked faces.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AlignStudsByTwoFacesCommand : FramingCommandBase
    {
        protected override string Caption => "Align Studs by Two Faces";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return MultiHostAllignService.AllignStudsByTwoFaces(uiDoc);
        }
    }
}

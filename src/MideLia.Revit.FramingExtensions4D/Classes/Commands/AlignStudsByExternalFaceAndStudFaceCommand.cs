using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: lays the studs of a frame out so that the picked stud face meets the picked external face.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AlignStudsByExternalFaceAndStudFaceCommand : FramingCommandBase
    {
        protected override string Caption => "Align Studs by External Face and Stud Face";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return MultiHostAllignService.AllignStudsByExternalFaceAndStudFace(uiDoc);
        }
    }
}

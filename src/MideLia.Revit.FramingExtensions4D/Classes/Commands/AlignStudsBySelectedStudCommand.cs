using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: lays the studs of the picked stud's frame out from that stud.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AlignStudsBySelectedStudCommand : FramingCommandBase
    {
        protected override string Caption => "Align Studs by Selected Stud";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return MultiHostAllignService.AllignStudsBySelectedStud(uiDoc);
        }
    }
}

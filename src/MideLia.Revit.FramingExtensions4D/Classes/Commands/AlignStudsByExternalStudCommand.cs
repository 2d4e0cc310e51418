using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: lays the studs of the stud's frame out from the element picked first.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AlignStudsByExternalStudCommand : FramingCommandBase
    {
        protected override string Caption => "Align Studs by External Stud";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return MultiHostAllignService.AllignStudsByExternalStud(uiDoc);
        }
    }
}

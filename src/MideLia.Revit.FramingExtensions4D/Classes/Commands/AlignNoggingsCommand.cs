using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: shifts the row of the nogging picked second onto the element picked first.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AlignNoggingsCommand : FramingCommandBase
    {
        protected override string Caption => "Align Noggings";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return MultiHostAllignService.AllignNoggings(uiDoc);
        }
    }
}

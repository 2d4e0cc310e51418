using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: the cripples of the picked stud's frame are laid out from the nearest stud on their left.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AlignCripplesWithLeftStudCommand : FramingCommandBase
    {
        protected override string Caption => "Align Cripples with Nearest Left Stud";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return MultiHostAllignService.AllignCripples(uiDoc, false);
        }
    }
}

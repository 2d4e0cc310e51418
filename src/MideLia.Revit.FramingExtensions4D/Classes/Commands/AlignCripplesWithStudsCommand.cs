using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 3: the cripples of the picked stud's frame stand in line with its studs.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AlignCripplesWithStudsCommand : FramingCommandBase
    {
        protected override string Caption => "Align Cripples with Studs";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return MultiHostAllignService.AllignCripples(uiDoc, true);
        }
    }
}

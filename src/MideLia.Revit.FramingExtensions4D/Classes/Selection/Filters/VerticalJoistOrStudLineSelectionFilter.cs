using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Vertical studs or joists of a frame, picked as elements or by a reference to them (an edge
    /// or face of the member).
    /// </summary>
    public class VerticalJoistOrStudLineSelectionFilter : OnlyVerticalStudOrJoistSelectionFilter
    {
        private readonly Document _doc;

        public VerticalJoistOrStudLineSelectionFilter(Document doc)
        {
            _doc = doc;
        }

        public override bool AllowReference(Reference reference, XYZ position)
        {
            return reference != null && AllowElement(_doc.GetElement(reference));
        }
    }
}

using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using MideLia.ElementUtils.SelectionFilter;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Lets only planar faces of frame members be picked: the member must carry the stud data of a
    /// framed host (the element is checked before its faces), the face filter decides the face.
    /// </summary>
    public class StudByFaceSelectionFilter : ISelectionFilter
    {
        private readonly PlanarFaceSelectionFilter _faceFilter;

        public StudByFaceSelectionFilter(PlanarFaceSelectionFilter faceFilter)
        {
            _faceFilter = faceFilter;
        }

        public bool AllowElement(Element element)
        {
            return element is FamilyInstance && element.GetFramedHostObjectFromStud() != null;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _faceFilter.AllowReference(reference, position);
        }
    }
}

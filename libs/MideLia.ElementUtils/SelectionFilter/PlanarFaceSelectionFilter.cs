using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace MideLia.ElementUtils.SelectionFilter
{
    /// <summary>Lets the user pick planar faces of any element.</summary>
    public class PlanarFaceSelectionFilter : ISelectionFilter
    {
        private readonly Document _doc;

        public PlanarFaceSelectionFilter(Document doc)
        {
            _doc = doc;
        }

        public virtual bool AllowElement(Element elem)
        {
            return elem != null;
        }

        public virtual bool AllowReference(Reference reference, XYZ position)
        {
            return GetFaceFromReference(reference) != null;
        }

        /// <summary>
        /// The picked planar face with the transform to the model: a family instance whose
        /// geometry is its family's own (not cut or joined) gives its face in family coordinates,
        /// so the instance's transform is used; otherwise the face is already in the model.
        /// Null when the reference is not to a planar face.
        /// </summary>
        public PlanarFaceWithTransform GetFaceFromReference(Reference reference)
        {
            if (reference == null || _doc == null)
                return null;
            var element = _doc.GetElement(reference);
            var face = element?.GetGeometryObjectFromReference(reference) as PlanarFace;
            if (face == null)
                return null;
            var instance = element as FamilyInstance;
            var transform = instance != null && !instance.HasModifiedGeometry()
                ? instance.GetTotalTransform()
                : Transform.Identity;
            return new PlanarFaceWithTransform(face, transform);
        }
    }
}

using Autodesk.Revit.DB;

namespace MideLia.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Lets the user pick a planar face of an element placed by a straight location line when
    /// the face is parallel to a given face: its normal runs along the given direction, either way.
    /// </summary>
    public class LocationLineBasedElementFaceByDirection : PlanarFaceSelectionFilter
    {
        private readonly XYZ _direction;

        public LocationLineBasedElementFaceByDirection(Document doc, XYZ direction) : base(doc)
        {
            _direction = direction.Normalize();
        }

        public override bool AllowElement(Element elem)
        {
            return (elem?.Location as LocationCurve)?.Curve is Line;
        }

        public override bool AllowReference(Reference reference, XYZ position)
        {
            var face = GetFaceFromReference(reference);
            if (face == null)
                return false;
            return face.GetNormal().CrossProduct(_direction).GetLength() < 1e-6;
        }
    }
}

using Autodesk.Revit.DB;
using MideLia.ElementUtils;

namespace MideLia.Revit.InsertExtensions.Model.Base
{
    /// <summary>
    /// The element a detail is placed on, with what the insertion needs of it: its height line
    /// (from the bottom to the top of the element, through its middle), its flip state, whether
    /// faces are searched from inside it and whether a void can cut it.
    /// </summary>
    public class ElementHost
    {
        public ElementHost(Element element, bool isFacesInsideHost = false)
        {
            Element = element;
            IsFacesInsideHost = isFacesInsideHost;
            HeightCurve = GetHeightCurve(element);
            CanBeCut = InstanceVoidCutUtils.CanBeCutWithVoid(element);
        }

        public Element Element { get; private set; }

        public Line HeightCurve { get; private set; }

        public bool IsFacesInsideHost { get; private set; }

        public bool CanBeCut { get; private set; }

        /// <summary>
        /// A flipped wall counts as facing-flipped, like a family instance with flipped facing.
        /// </summary>
        public bool IsFacingFlipped()
        {
            var wall = Element as Wall;
            return wall != null ? wall.Flipped : FacingUtils.IsFacingFliped(Element);
        }

        public bool IsHandFlipped()
        {
            return FacingUtils.IsHandFliped(Element);
        }

        /// <summary>
        /// Vertical line over the element's bounding box, at its middle; an element without height
        /// gets a line of unit length upward from its middle, so the direction is still defined.
        /// </summary>
        private static Line GetHeightCurve(Element element)
        {
            var box = element.get_BoundingBox(null);
            if (box == null)
            {
                return null;
            }

            var middle = (box.Min + box.Max) / 2;
            var bottom = new XYZ(middle.X, middle.Y, box.Min.Z);
            var top = new XYZ(middle.X, middle.Y, box.Max.Z);
            if (top.Z - bottom.Z < 1e-6)
            {
                top = bottom + XYZ.BasisZ;
            }

            return Line.CreateBound(bottom, top);
        }
    }
}

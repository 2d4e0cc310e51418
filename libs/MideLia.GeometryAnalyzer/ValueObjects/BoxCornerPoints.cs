using Autodesk.Revit.DB;

namespace MideLia.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The bottom-left-back corner of an element's box (BLP) and the same point measured from
    /// the frame's left, bottom and back planes (BLPbyFrameBP: X from the left plane, Y from the
    /// bottom plane, Z from the back plane), plus the opposite top-right-front corner.
    /// </summary>
    public class BoxCornerPoints
    {
        public BoxCornerPoints(BoundingPlanes elementPlanes, BoundingPlanes framePlanes)
        {
            BLP = BoundingPlanes.ThreePlanesPoint(elementPlanes.Left, elementPlanes.Bottom, elementPlanes.Back);
            TRP = BoundingPlanes.ThreePlanesPoint(elementPlanes.Right, elementPlanes.Top, elementPlanes.Front);
            var frame = framePlanes ?? elementPlanes;
            if (BLP != null)
            {
                BLPbyFrameBP = new XYZ(
                    SignedDistance(frame.Left, BLP),
                    SignedDistance(frame.Bottom, BLP),
                    SignedDistance(frame.Back, BLP));
            }
        }

        /// <summary>Bottom-left-back corner, in model coordinates.</summary>
        public XYZ BLP { get; }

        /// <summary>Top-right-front corner, in model coordinates.</summary>
        public XYZ TRP { get; }

        /// <summary>BLP measured from the frame's left, bottom and back planes.</summary>
        public XYZ BLPbyFrameBP { get; }

        private static double SignedDistance(Plane plane, XYZ point)
        {
            return (point - plane.Origin).DotProduct(plane.Normal.Normalize());
        }
    }
}

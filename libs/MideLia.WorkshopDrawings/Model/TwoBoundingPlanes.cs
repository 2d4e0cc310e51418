using Autodesk.Revit.DB;

namespace MideLia.WorkshopDrawings.Model
{
    /// <summary>
    /// A span between two planes whose normals both point out of the span: a point lies between
    /// the bounds when it is on the inner side (behind) of both planes.
    /// </summary>
    public class TwoBoundingPlanes
    {
        public TwoBoundingPlanes()
        {
        }

        public TwoBoundingPlanes(Plane plane1, Plane plane2)
        {
            Plane1 = plane1;
            Plane2 = plane2;
        }

        public Plane Plane1 { get; set; }

        public Plane Plane2 { get; set; }

        /// <summary>True when the point is behind both planes (on a plane counts as between).</summary>
        public bool IsPointBetweenBounds(XYZ point)
        {
            return IsPointBetweenBoundsWithTolerance(point, 1e-9);
        }

        /// <summary>True when the point is behind both planes; on a plane counts only with includeOnBounds.</summary>
        public bool IsPointBetweenBounds(XYZ point, bool includeOnBounds)
        {
            return IsPointBetweenBoundsWithTolerance(point, includeOnBounds ? 1e-9 : -1e-9);
        }

        /// <summary>True when the point is behind both planes or less than tolerance in front of either.</summary>
        public bool IsPointBetweenBoundsWithTolerance(XYZ point, double tolerance)
        {
            if (point == null || Plane1 == null || Plane2 == null)
                return false;
            return SignedDistance(Plane1, point) <= tolerance && SignedDistance(Plane2, point) <= tolerance;
        }

        private static double SignedDistance(Plane plane, XYZ point)
        {
            return (point - plane.Origin).DotProduct(plane.Normal.Normalize());
        }
    }
}

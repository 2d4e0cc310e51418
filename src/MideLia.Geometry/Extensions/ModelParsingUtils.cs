using System;
using Autodesk.Revit.DB;

namespace MideLia.Geometry.Extensions
{
    /// <summary>Re-expressing model points in the coordinates of a frame or element box.</summary>
    public static class ModelParsingUtils
    {
        /// <summary>
        /// The point as distances from three planes: X from xPlane, Y from yPlane, Z from zPlane,
        /// each measured along the plane's normal (so a point on the normal's side is positive).
        /// With absolute the distances are taken without sign.
        /// </summary>
        public static XYZ RecalculatePointByPlanes(Document doc, XYZ point, Plane xPlane, Plane yPlane, Plane zPlane,
            bool absolute)
        {
            return RecalculatePointByPlanes(doc, point, xPlane, yPlane, zPlane, 1, 1, 1, absolute);
        }

        /// <summary>
        /// As above, with each distance multiplied by its factor first (e.g. −1 to measure
        /// against the plane's normal).
        /// </summary>
        public static XYZ RecalculatePointByPlanes(Document doc, XYZ point, Plane xPlane, Plane yPlane, Plane zPlane,
            double xFactor, double yFactor, double zFactor, bool absolute)
        {
            var x = SignedDistance(xPlane, point) * xFactor;
            var y = SignedDistance(yPlane, point) * yFactor;
            var z = SignedDistance(zPlane, point) * zFactor;
            if (absolute)
            {
                x = Math.Abs(x);
                y = Math.Abs(y);
                z = Math.Abs(z);
            }
            return new XYZ(x, y, z);
        }

        private static double SignedDistance(Plane plane, XYZ point)
        {
            return (point - plane.Origin).DotProduct(plane.Normal.Normalize());
        }
    }
}

using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The plane calculations of MideLia.Geometry applied to the plane of a frame.
    /// </summary>
    public static class FrameDatumPlaneUtils
    {
        /// <summary>
        /// The orthogonal projection of the point on the frame plane.
        /// </summary>
        public static XYZ PointProjectionOnPlane(this FrameDatumPlane datumPlane, XYZ point)
        {
            return datumPlane.FramePlane.PointProjectionOnPlane(point);
        }

        /// <summary>
        /// Where the curve meets the frame plane (a line as an endless line when asUnbound is true).
        /// </summary>
        public static XYZ CurvePlaneIntersection(this FrameDatumPlane datumPlane, Curve curve, bool asUnbound)
        {
            return curve.CurvePlaneIntersection(datumPlane.FramePlane, asUnbound);
        }

        /// <summary>
        /// The middle of the two points, moved along direction onto the frame plane (orthogonally
        /// when direction lies in the plane).
        /// </summary>
        public static XYZ GetMiddlePoint(this FrameDatumPlane datumPlane, XYZ first, XYZ second, XYZ direction)
        {
            XYZ mid = PointUtils.GetMiddlePoint(first, second);
            XYZ normal = datumPlane.FramePlane.Normal.Normalize();
            double along = direction.Normalize().DotProduct(normal);
            if (System.Math.Abs(along) < 1e-9)
            {
                return datumPlane.FramePlane.PointProjectionOnPlane(mid);
            }
            double t = (datumPlane.FramePlane.Origin - mid).DotProduct(normal) / along;
            return mid + direction.Normalize() * t;
        }
    }
}

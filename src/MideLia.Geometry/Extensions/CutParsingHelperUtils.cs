using System;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.Geometry.Extensions
{
    /// <summary>Where cuts and markings lie along a member, measured from its start plane.</summary>
    public static class CutParsingHelperUtils
    {
        /// <summary>Distance of the point from the start plane, along the plane's normal (without sign).</summary>
        public static double DistanceFromStart(XYZ point, Plane startPlane)
        {
            return Math.Abs((point - startPlane.Origin).DotProduct(startPlane.Normal.Normalize()));
        }

        /// <summary>Distance from the member's start plane to the nearer end of the curve.</summary>
        public static double DistanceFromStart(Curve curve, BoundingPlanes bp)
        {
            XYZ nearest;
            return DistanceFromStartWithRef(curve, bp, out nearest);
        }

        /// <summary>
        /// Distance from the member's start plane to the nearer end of the curve; that end is
        /// returned in startPoint (null, and distance 0, when there is no curve).
        /// </summary>
        public static double DistanceFromStartWithRef(Curve curve, BoundingPlanes bp, out XYZ startPoint)
        {
            startPoint = null;
            if (curve == null || bp == null)
                return 0;
            var plane = bp.StartPlaneForDistance;
            var p0 = curve.GetEndPoint(0);
            var p1 = curve.GetEndPoint(1);
            var d0 = DistanceFromStart(p0, plane);
            var d1 = DistanceFromStart(p1, plane);
            startPoint = d0 <= d1 ? p0 : p1;
            return Math.Min(d0, d1);
        }
    }
}

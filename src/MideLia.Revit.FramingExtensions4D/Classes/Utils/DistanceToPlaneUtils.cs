using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    public static class DistanceToPlaneUtils
    {
        /// <summary>
        /// The beam whose location curve comes nearest the plane (by its nearer end), or null when
        /// no beam has a location curve.
        /// </summary>
        public static FamilyInstance GetBeamClosestToPlane(Plane plane, List<FamilyInstance> beams)
        {
            return beams
                .Select(x => new { Beam = x, Curve = x.GetLocationCurveCurve() })
                .Where(x => x.Curve != null)
                .OrderBy(x => Math.Min(GetDistance(plane, x.Curve.GetEndPoint(0)), GetDistance(plane, x.Curve.GetEndPoint(1))))
                .Select(x => x.Beam)
                .FirstOrDefault();
        }

        /// <summary>
        /// The distance of the point from the plane.
        /// </summary>
        public static double GetDistance(Plane plane, XYZ point)
        {
            return Math.Abs((point - plane.Origin).DotProduct(plane.Normal.Normalize()));
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The highest points of a host's profile: the curve end points lying at the profile's
    /// greatest Z.
    /// </summary>
    public static class BaseProfileManager
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The end points of the profile's curves that lie at its greatest Z, each once; empty for
        /// an empty profile.
        /// </summary>
        public static List<XYZ> GetMaxZProfilePoints(this CurveArray profile)
        {
            return GetMaxZPoints(GetEndPoints(profile));
        }

        /// <summary>
        /// The highest points of a floor or roof profile seen in wall position: the profile is
        /// brought into that position by the inverse of the given transform (the one that takes
        /// the wall position back to the model), and the points are returned in wall position.
        /// </summary>
        public static List<XYZ> GetMaxZProfilePointsFloor(CurveArray profile, Transform hostTransform)
        {
            Transform toWallPosition = hostTransform.Inverse;
            return GetMaxZPoints(GetEndPoints(profile).Select(x => toWallPosition.OfPoint(x)).ToList());
        }

        private static List<XYZ> GetEndPoints(CurveArray profile)
        {
            var points = new List<XYZ>();
            if (profile == null)
            {
                return points;
            }
            foreach (Curve curve in profile)
            {
                points.Add(curve.GetEndPoint(0));
                points.Add(curve.GetEndPoint(1));
            }
            return points;
        }

        private static List<XYZ> GetMaxZPoints(List<XYZ> points)
        {
            var result = new List<XYZ>();
            if (points.Count == 0)
            {
                return result;
            }
            double maxZ = points.Max(x => x.Z);
            foreach (XYZ point in points.Where(x => maxZ - x.Z < Tolerance))
            {
                if (!result.Any(x => x.IsAlmostEqualTo(point)))
                {
                    result.Add(point);
                }
            }
            return result;
        }
    }
}

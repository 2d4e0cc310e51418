using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Geometry
{
    /// <summary>Distances between points, measured freely, in plan or along a direction; point helpers.</summary>
    public static class PointUtils
    {
        public const double Tolerance = 1e-6;

        /// <summary>The distance between the points; below zeroTolerance it counts as 0.</summary>
        public static double GetDistance(this XYZ first, XYZ second, double zeroTolerance)
        {
            var distance = first.DistanceTo(second);
            return distance <= zeroTolerance ? 0 : distance;
        }

        public static double GetDistance(this XYZ first, XYZ second)
        {
            return first.DistanceTo(second);
        }

        /// <summary>The distance between the points measured along the direction (always positive).</summary>
        public static double GetDistance(this XYZ first, XYZ second, XYZ direction)
        {
            return Math.Abs(GetDistanceInVerctorWithSign(first, second, direction));
        }

        /// <summary>
        /// The distance between the points measured along the direction (always positive);
        /// below zeroTolerance it counts as 0.
        /// </summary>
        public static double GetDistance(this XYZ first, XYZ second, XYZ direction, double zeroTolerance)
        {
            var distance = GetDistance(first, second, direction);
            return distance <= zeroTolerance ? 0 : distance;
        }

        /// <summary>
        /// How far second lies from first along the direction: positive when second is ahead,
        /// negative when behind.
        /// </summary>
        public static double GetDistanceInVerctorWithSign(this XYZ first, XYZ second, XYZ direction)
        {
            return (second - first).DotProduct(VectorUtils.SafeNormalize(direction));
        }

        /// <summary>
        /// The distance between the points with a sign: positive when second lies ahead of first
        /// along the direction, negative when behind. Without a direction the sign follows
        /// the sum of the coordinates of second − first.
        /// </summary>
        public static double GetDistanceWithSign(this XYZ first, XYZ second, XYZ direction)
        {
            var distance = first.DistanceTo(second);
            var delta = second - first;
            var sign = direction != null ? delta.DotProduct(direction) : delta.X + delta.Y + delta.Z;
            return sign < 0 ? -distance : distance;
        }

        public static double GetDistanceWithSign(this XYZ first, XYZ second)
        {
            return GetDistanceWithSign(first, second, null);
        }

        /// <summary>The distance between the points in plan (ignoring Z).</summary>
        public static double Get2DDistance(this XYZ first, XYZ second)
        {
            var dx = second.X - first.X;
            var dy = second.Y - first.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>True when the points coincide within tolerance.</summary>
        public static bool IsTwoPointsEqual(this XYZ first, XYZ second, double tolerance)
        {
            if (first == null || second == null)
                return first == null && second == null;
            return first.DistanceTo(second) <= tolerance;
        }

        public static bool IsTwoPointsEqual(this XYZ first, XYZ second)
        {
            return IsTwoPointsEqual(first, second, Tolerance);
        }

        /// <summary>The point with its Z replaced.</summary>
        public static XYZ GetXYZWithZ(this XYZ point, double z)
        {
            return new XYZ(point.X, point.Y, z);
        }

        /// <summary>The point halfway between two points.</summary>
        public static XYZ GetMiddlePoint(XYZ first, XYZ second)
        {
            return (first + second) / 2.0;
        }

        /// <summary>The average of the points (their centre).</summary>
        public static XYZ GetMiddlePoint(this IEnumerable<XYZ> points)
        {
            var list = points?.Where(p => p != null).ToList();
            if (list == null || list.Count == 0)
                return null;
            var sum = XYZ.Zero;
            foreach (var p in list)
                sum = sum + p;
            return sum / list.Count;
        }

        /// <summary>The point of the smallest X, Y and Z of all points (a box's minimum corner).</summary>
        public static XYZ GetXYZMinFromMany(params XYZ[] points)
        {
            var list = points.Where(p => p != null).ToList();
            if (list.Count == 0)
                return null;
            return new XYZ(list.Min(p => p.X), list.Min(p => p.Y), list.Min(p => p.Z));
        }

        /// <summary>The point of the largest X, Y and Z of all points (a box's maximum corner).</summary>
        public static XYZ GetXYZMaxFromMany(params XYZ[] points)
        {
            var list = points.Where(p => p != null).ToList();
            if (list.Count == 0)
                return null;
            return new XYZ(list.Max(p => p.X), list.Max(p => p.Y), list.Max(p => p.Z));
        }

        /// <summary>
        /// A distance measured along srcVector, re-expressed along destVector: the length along
        /// destVector whose component along srcVector is the given distance
        /// (distance / cos of the angle between them). Perpendicular vectors give the distance unchanged.
        /// </summary>
        public static double ConvertDistanceInSrcVectorToDistanceInDestVector(this double distance, XYZ srcVector, XYZ destVector)
        {
            var cos = Math.Abs(VectorUtils.SafeNormalize(srcVector).DotProduct(VectorUtils.SafeNormalize(destVector)));
            if (cos < 1e-9)
                return distance;
            return distance / cos;
        }

        /// <summary>
        /// A length measured along srcVector, re-expressed as its component along destVector
        /// (distance × cos of the angle between them), so the result is never longer.
        /// </summary>
        public static double ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(this double distance, XYZ srcVector, XYZ destVector)
        {
            var cos = Math.Abs(VectorUtils.SafeNormalize(srcVector).DotProduct(VectorUtils.SafeNormalize(destVector)));
            return distance * cos;
        }

        /// <summary>True when the point lies farther along the direction than the other point.</summary>
        public static bool IsPointGreatherThenInVector(this XYZ point, XYZ other, XYZ direction)
        {
            return (point - other).DotProduct(direction) > Tolerance;
        }
    }
}

using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Geometry
{
    /// <summary>Where curves meet each other and where they meet planes.</summary>
    public static class IntersectionUtils
    {
        public const double Tolerance = 1e-6;

        /// <summary>
        /// Where the curve meets the plane. A line is intersected as an endless line when
        /// asUnbound is true; otherwise the point must lie on the bound line. Null when
        /// they don't meet.
        /// </summary>
        public static XYZ CurvePlaneIntersection(this Curve curve, Plane plane, bool asUnbound)
        {
            if (curve == null || plane == null)
                return null;
            var line = curve as Line;
            if (line != null)
            {
                var origin = line.IsBound ? line.GetEndPoint(0) : line.Origin;
                var direction = line.Direction.Normalize();
                var normal = plane.Normal.Normalize();
                var denominator = normal.DotProduct(direction);
                if (Math.Abs(denominator) < 1e-12)
                    return null;
                var t = normal.DotProduct(plane.Origin - origin) / denominator;
                if (!asUnbound && line.IsBound && (t < -Tolerance || t > line.Length + Tolerance))
                    return null;
                return origin + direction * t;
            }

            var points = CurvePlaneIntersections(curve, plane);
            return points.Count > 0 ? points[0] : null;
        }

        public static XYZ CurvePlaneIntersection(this Curve curve, Plane plane)
        {
            return CurvePlaneIntersection(curve, plane, false);
        }

        /// <summary>
        /// Where the curve meets the plane; of several crossings (an arc may cross twice) the one
        /// nearest to nearPoint.
        /// </summary>
        public static XYZ CurvePlaneIntersection(this Curve curve, Plane plane, XYZ nearPoint)
        {
            if (curve is Line)
                return CurvePlaneIntersection(curve, plane, true);
            var points = CurvePlaneIntersections(curve, plane);
            XYZ best = null;
            foreach (var p in points)
            {
                if (best == null || nearPoint == null || p.DistanceTo(nearPoint) < best.DistanceTo(nearPoint))
                    best = p;
            }
            return best;
        }

        /// <summary>
        /// The point where two curves meet, or null. Two lines are met exactly (unbound lines as
        /// endless ones, bound lines only within their ends); other curves through the host's
        /// curve intersection.
        /// </summary>
        public static XYZ GetCurvesIntersectionPoint(this Curve first, Curve second)
        {
            if (first == null || second == null)
                return null;
            var l1 = first as Line;
            var l2 = second as Line;
            if (l1 != null && l2 != null)
                return LinesIntersection(l1, l2);
            return GetIntersectPointFirst(first, second);
        }

        /// <summary>The first point the host's curve intersection reports, or null.</summary>
        public static XYZ GetIntersectPointFirst(Curve first, Curve second)
        {
            if (first == null || second == null)
                return null;
            var l1 = first as Line;
            var l2 = second as Line;
            if (l1 != null && l2 != null)
                return LinesIntersection(l1, l2);
            IntersectionResultArray results;
            var result = first.Intersect(second, out results);
            if (result != SetComparisonResult.Overlap || results == null || results.Size == 0)
                return null;
            return results.get_Item(0).XYZPoint;
        }

        private static XYZ LinesIntersection(Line first, Line second)
        {
            var p1 = first.IsBound ? first.GetEndPoint(0) : first.Origin;
            var p2 = second.IsBound ? second.GetEndPoint(0) : second.Origin;
            var d1 = first.Direction.Normalize();
            var d2 = second.Direction.Normalize();
            var cross = d1.CrossProduct(d2);
            var denominator = cross.DotProduct(cross);
            if (denominator < 1e-12)
                return null;
            var w = p2 - p1;
            var t1 = w.CrossProduct(d2).DotProduct(cross) / denominator;
            var t2 = w.CrossProduct(d1).DotProduct(cross) / denominator;
            var q1 = p1 + d1 * t1;
            var q2 = p2 + d2 * t2;
            // Skew lines pass each other without meeting.
            if (q1.DistanceTo(q2) > Tolerance)
                return null;
            if (first.IsBound && (t1 < -Tolerance || t1 > first.Length + Tolerance))
                return null;
            if (second.IsBound && (t2 < -Tolerance || t2 > second.Length + Tolerance))
                return null;
            return q1;
        }

        private static List<XYZ> CurvePlaneIntersections(Curve curve, Plane plane)
        {
            // Crossings found from the tessellation: each sign change of the distance to the
            // plane between two tessellation points is one crossing.
            var result = new List<XYZ>();
            var normal = plane.Normal.Normalize();
            var points = curve.Tessellate();
            for (var i = 0; i < points.Count; i++)
            {
                var d0 = (points[i] - plane.Origin).DotProduct(normal);
                if (Math.Abs(d0) < Tolerance)
                {
                    result.Add(points[i]);
                    continue;
                }
                if (i + 1 >= points.Count)
                    break;
                var d1 = (points[i + 1] - plane.Origin).DotProduct(normal);
                if (d0 * d1 < 0)
                {
                    var ratio = d0 / (d0 - d1);
                    var guess = points[i] + (points[i + 1] - points[i]) * ratio;
                    var projected = curve.Project(guess);
                    result.Add(projected != null ? projected.XYZPoint : guess);
                }
            }
            return result;
        }

        /// <summary>
        /// The points where the curves cross (for two lines the one crossing point); overlapping
        /// stretches give no points. Empty when they don't meet.
        /// </summary>
        public static List<XYZ> GetIntersectPointsReal(this Curve first, Curve second)
        {
            var result = new List<XYZ>();
            if (first == null || second == null)
                return result;
            var l1 = first as Line;
            var l2 = second as Line;
            if (l1 != null && l2 != null)
            {
                var point = LinesIntersection(l1, l2);
                if (point != null)
                    result.Add(point);
                return result;
            }
            IntersectionResultArray results;
            var comparison = first.Intersect(second, out results);
            if (comparison != SetComparisonResult.Overlap || results == null)
                return result;
            for (var i = 0; i < results.Size; i++)
                result.Add(results.get_Item(i).XYZPoint);
            return result;
        }

        /// <summary>
        /// The crossing points of the two curves, as GetIntersectPointsReal gives them.
        /// </summary>
        public static List<XYZ> GetIntersectPoints(Curve first, Curve second)
        {
            return GetIntersectPointsReal(first, second);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Geometry
{
    /// <summary>Operations on groups of curves: merging, ordering, extremes.</summary>
    public static class CurveArrayUtils
    {
        /// <summary>The lowest Z of any end point of the profile's curves (0 for an empty profile).</summary>
        public static double FindSmallestZ(CurveArray profile)
        {
            var smallest = double.MaxValue;
            if (profile != null)
            {
                foreach (Curve curve in profile)
                {
                    if (curve == null || !curve.IsBound)
                        continue;
                    smallest = Math.Min(smallest, Math.Min(curve.GetEndPoint(0).Z, curve.GetEndPoint(1).Z));
                }
            }
            return smallest == double.MaxValue ? 0 : smallest;
        }

        /// <summary>
        /// Merges lines that touch end to end and run along the same direction into single
        /// lines, repeating until no two can be merged. Other curves are kept as they are.
        /// </summary>
        public static List<Curve> ConnectecConnectedParallelCurves(IEnumerable<Curve> curves)
        {
            var result = curves == null ? new List<Curve>() : curves.Where(c => c != null).ToList();
            var merged = true;
            while (merged)
            {
                merged = false;
                for (var i = 0; i < result.Count && !merged; i++)
                {
                    for (var j = i + 1; j < result.Count && !merged; j++)
                    {
                        var joined = MergeLines(result[i] as Line, result[j] as Line);
                        if (joined != null)
                        {
                            result[i] = joined;
                            result.RemoveAt(j);
                            merged = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The curves ordered by how far along the direction their nearer end lies; with
        /// descending the farthest come first.
        /// </summary>
        public static List<Curve> OrderCurvesByDirection(this IEnumerable<Curve> curves, XYZ direction, bool descending = false)
        {
            if (curves == null)
                return new List<Curve>();
            Func<Curve, double> key = c => Math.Min(c.GetEndPoint(0).DotProduct(direction), c.GetEndPoint(1).DotProduct(direction));
            return descending ? curves.OrderByDescending(key).ToList() : curves.OrderBy(key).ToList();
        }

        private static Line MergeLines(Line first, Line second)
        {
            if (first == null || second == null || !first.IsBound || !second.IsBound)
                return null;
            if (!VectorUtils.IsCollinearVectors(first.Direction, second.Direction))
                return null;
            var a0 = first.GetEndPoint(0);
            var a1 = first.GetEndPoint(1);
            var b0 = second.GetEndPoint(0);
            var b1 = second.GetEndPoint(1);
            const double tolerance = CurveUtils.ConnectionTolerance;
            if (a1.DistanceTo(b0) <= tolerance)
                return LineUtils.NewLineBound(a0, b1);
            if (b1.DistanceTo(a0) <= tolerance)
                return LineUtils.NewLineBound(b0, a1);
            if (a1.DistanceTo(b1) <= tolerance)
                return LineUtils.NewLineBound(a0, b0);
            if (a0.DistanceTo(b0) <= tolerance)
                return LineUtils.NewLineBound(a1, b1);
            return null;
        }
    }
}

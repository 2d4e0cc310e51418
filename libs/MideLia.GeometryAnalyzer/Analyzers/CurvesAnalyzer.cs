using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Puts the curves of a closed contour into one clockwise chain, seen in the frame of
    /// leftToRight (x) and bottomToTop (y), starting at the contour's lowest-left point.
    /// </summary>
    public static class CurvesAnalyzer
    {
        private const double JoinTolerance = 0.0005;

        /// <summary>
        /// The contour's curves chained clockwise from its lowest-left point, each curve turned to
        /// run along the chain. Only curves that touch end to end are chained; when the contour
        /// has gaps the chain ends early and has fewer curves than given.
        /// </summary>
        public static List<Curve> MakeCurvesGoClockwiseByLowestLeftPoint(Document doc, List<Curve> curves, XYZ leftToRight, XYZ bottomToTop)
        {
            return Chain(curves, leftToRight, bottomToTop, JoinTolerance);
        }

        /// <summary>
        /// As MakeCurvesGoClockwiseByLowestLeftPoint, but a gap between curves is jumped: the
        /// chain goes on with the curve whose end lies nearest, however far.
        /// </summary>
        public static List<Curve> MakeCurvesGoClockwiseByLowestLeftPointIncludingGap(Document doc, List<Curve> curves, XYZ leftToRight, XYZ bottomToTop)
        {
            return Chain(curves, leftToRight, bottomToTop, double.MaxValue);
        }

        private static List<Curve> Chain(List<Curve> curves, XYZ leftToRight, XYZ bottomToTop, double tolerance)
        {
            var result = new List<Curve>();
            var list = curves?.Where(c => c != null && c.IsBound).ToList() ?? new List<Curve>();
            if (list.Count == 0)
                return result;
            var x = leftToRight.Normalize();
            var y = bottomToTop.Normalize();
            // The lowest-left point: the lowest, and of equally low ones the leftmost.
            var start = list.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) })
                .OrderBy(p => Math.Round(p.DotProduct(y), 6)).ThenBy(p => p.DotProduct(x)).First();

            // Clockwise from the lowest-left point goes up the left side first: of the curves
            // leaving the start point, the one whose direction makes the largest angle with
            // leftToRight (turning towards bottomToTop).
            var leaving = list.Where(c => c.GetEndPoint(0).DistanceTo(start) <= JoinTolerance
                                          || c.GetEndPoint(1).DistanceTo(start) <= JoinTolerance)
                .Select(c => c.GetEndPoint(0).DistanceTo(start) <= JoinTolerance ? c : c.CreateReversed())
                .ToList();
            var first = leaving.OrderByDescending(c =>
            {
                var d = (c.Evaluate(0.05, true) - start);
                return Math.Atan2(d.DotProduct(y), d.DotProduct(x));
            }).FirstOrDefault();
            if (first == null)
                return result;

            var remaining = list.ToList();
            remaining.RemoveAll(c => IsSameCurve(c, first));
            result.Add(first);
            var current = first;
            while (remaining.Count > 0)
            {
                var end = current.GetEndPoint(1);
                Curve best = null;
                var bestDistance = double.MaxValue;
                var bestReversed = false;
                foreach (var c in remaining)
                {
                    var d0 = c.GetEndPoint(0).DistanceTo(end);
                    var d1 = c.GetEndPoint(1).DistanceTo(end);
                    if (d0 < bestDistance)
                    {
                        best = c; bestDistance = d0; bestReversed = false;
                    }
                    if (d1 < bestDistance)
                    {
                        best = c; bestDistance = d1; bestReversed = true;
                    }
                }
                if (best == null || bestDistance > tolerance)
                    break;
                remaining.Remove(best);
                current = bestReversed ? best.CreateReversed() : best;
                result.Add(current);
            }
            return result;
        }

        private static bool IsSameCurve(Curve a, Curve b)
        {
            return (a.GetEndPoint(0).DistanceTo(b.GetEndPoint(0)) <= JoinTolerance && a.GetEndPoint(1).DistanceTo(b.GetEndPoint(1)) <= JoinTolerance)
                   || (a.GetEndPoint(0).DistanceTo(b.GetEndPoint(1)) <= JoinTolerance && a.GetEndPoint(1).DistanceTo(b.GetEndPoint(0)) <= JoinTolerance);
        }
    }
}

// Stands in for the host's API: the curve-curve intersection used by Autodesk.Revit.DB.Curve.Intersect
// (lines and circular arcs, real math).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    internal static class CurveIntersection
    {
        private const double Eps = 1.0e-7;

        /// <summary>Set relation of two curves on the same line or circle; null when they are not.</summary>
        public static SetComparisonResult? Overlap(Curve a, Curve b)
        {
            if (a is Line la && b is Line lb)
            {
                if (la.Direction.CrossProduct(lb.Direction).GetLength() > Eps)
                {
                    return null;
                }
                var offset = lb.Origin.Subtract(la.Origin);
                if (offset.Subtract(la.Direction.Multiply(offset.DotProduct(la.Direction))).GetLength() > Eps)
                {
                    return null;
                }
                return CompareRanges(a, b);
            }
            if (a is Arc aa && b is Arc ab)
            {
                if (!aa.Center.IsAlmostEqualTo(ab.Center, Eps) || Math.Abs(aa.Radius - ab.Radius) > Eps ||
                    aa.Normal.CrossProduct(ab.Normal).GetLength() > Eps)
                {
                    return null;
                }
                return CompareRanges(a, b);
            }
            return null;
        }

        private static SetComparisonResult? CompareRanges(Curve a, Curve b)
        {
            if (!a.IsBound && !b.IsBound)
            {
                return SetComparisonResult.Equal;
            }
            if (!b.IsBound)
            {
                return SetComparisonResult.Subset;
            }
            if (!a.IsBound)
            {
                return SetComparisonResult.Superset;
            }
            var a0 = a.GetEndPoint(0);
            var a1 = a.GetEndPoint(1);
            var b0 = b.GetEndPoint(0);
            var b1 = b.GetEndPoint(1);
            var aInB = b.ContainsPoint(a0, Eps) && b.ContainsPoint(a1, Eps) && b.ContainsPoint(a.Evaluate(0.5, true), Eps);
            var bInA = a.ContainsPoint(b0, Eps) && a.ContainsPoint(b1, Eps) && a.ContainsPoint(b.Evaluate(0.5, true), Eps);
            if (aInB && bInA)
            {
                return SetComparisonResult.Equal;
            }
            if (aInB)
            {
                return SetComparisonResult.Subset;
            }
            if (bInA)
            {
                return SetComparisonResult.Superset;
            }
            var touching = new[] { a0, a1 }.Where(p => b.ContainsPoint(p, Eps)).Concat(new[] { b0, b1 }.Where(p => a.ContainsPoint(p, Eps))).ToList();
            if (touching.Count == 0)
            {
                return SetComparisonResult.Disjoint;
            }
            // Touching only at a shared end point is a point intersection, handled by the caller.
            return Curve.Distinct(touching).Count() == 1 ? (SetComparisonResult?)null : SetComparisonResult.Overlap;
        }

        public static IEnumerable<XYZ> Points(Curve a, Curve b)
        {
            // Only line–line, line–arc and arc–arc pairs add candidate points in this stub, so any
            // other pair of curve kinds never intersects and Curve.Intersect reports Disjoint,
            // unlike Revit, which also intersects ellipses, splines and other curves.
            var candidates = new List<XYZ>();
            if (a is Line la && b is Line lb)
            {
                candidates.AddRange(LineLine(la, lb));
            }
            else if (a is Line l1 && b is Arc c1)
            {
                candidates.AddRange(LineCircle(l1, c1));
            }
            else if (a is Arc c2 && b is Line l2)
            {
                candidates.AddRange(LineCircle(l2, c2));
            }
            else if (a is Arc ca && b is Arc cb)
            {
                candidates.AddRange(CircleCircle(ca, cb));
            }
            return Curve.Distinct(candidates.Where(p => a.ContainsPoint(p, Eps) && b.ContainsPoint(p, Eps)));
        }

        private static IEnumerable<XYZ> LineLine(Line a, Line b)
        {
            var w = a.Origin.Subtract(b.Origin);
            var d1 = a.Direction;
            var d2 = b.Direction;
            var bb = d1.DotProduct(d2);
            var denominator = 1 - bb * bb;
            if (Math.Abs(denominator) < 1e-12)
            {
                // Parallel: only shared end points can meet.
                var ends = new List<XYZ>();
                if (a.IsBound) { ends.Add(a.GetEndPoint(0)); ends.Add(a.GetEndPoint(1)); }
                if (b.IsBound) { ends.Add(b.GetEndPoint(0)); ends.Add(b.GetEndPoint(1)); }
                return ends;
            }
            var d = d1.DotProduct(w);
            var e = d2.DotProduct(w);
            var s = (bb * e - d) / denominator;
            var t = (e - bb * d) / denominator;
            var p = a.Origin.Add(d1.Multiply(s));
            var q = b.Origin.Add(d2.Multiply(t));
            return p.DistanceTo(q) < Eps ? new[] { p } : new XYZ[0];
        }

        private static IEnumerable<XYZ> LineCircle(Line line, Arc arc)
        {
            var n = arc.Normal;
            var denominator = line.Direction.DotProduct(n);
            if (Math.Abs(denominator) > 1e-12)
            {
                // The line crosses the arc's plane once.
                var s = arc.Center.Subtract(line.Origin).DotProduct(n) / denominator;
                return new[] { line.Origin.Add(line.Direction.Multiply(s)) };
            }
            if (Math.Abs(arc.Center.Subtract(line.Origin).DotProduct(n)) > Eps)
            {
                return new XYZ[0];
            }
            var f = line.Origin.Subtract(arc.Center);
            var b = 2 * f.DotProduct(line.Direction);
            var c = f.DotProduct(f) - arc.Radius * arc.Radius;
            var disc = b * b - 4 * c;
            if (disc < -Eps)
            {
                return new XYZ[0];
            }
            var root = Math.Sqrt(Math.Max(0, disc));
            return new[] { line.Origin.Add(line.Direction.Multiply((-b - root) / 2)), line.Origin.Add(line.Direction.Multiply((-b + root) / 2)) };
        }

        private static IEnumerable<XYZ> CircleCircle(Arc a, Arc b)
        {
            if (a.Normal.CrossProduct(b.Normal).GetLength() > Eps)
            {
                return CirclePlane(a, b);
            }
            if (Math.Abs(b.Center.Subtract(a.Center).DotProduct(a.Normal)) > Eps)
            {
                return new XYZ[0];
            }
            var delta = b.Center.Subtract(a.Center);
            var dist = delta.GetLength();
            if (dist < Eps || dist > a.Radius + b.Radius + Eps || dist < Math.Abs(a.Radius - b.Radius) - Eps)
            {
                return new XYZ[0];
            }
            var along = (dist * dist + a.Radius * a.Radius - b.Radius * b.Radius) / (2 * dist);
            var h = Math.Sqrt(Math.Max(0, a.Radius * a.Radius - along * along));
            var u = delta.Normalize();
            var v = a.Normal.CrossProduct(u);
            var mid = a.Center.Add(u.Multiply(along));
            return new[] { mid.Add(v.Multiply(h)), mid.Subtract(v.Multiply(h)) };
        }

        /// <summary>Points of circle a lying in the plane of circle b.</summary>
        private static IEnumerable<XYZ> CirclePlane(Arc a, Arc b)
        {
            var n = b.Normal;
            // (C + R cos t X + R sin t Y - Cb) . n = 0  =>  p cos t + q sin t = r
            var p = a.Radius * a.XDirection.DotProduct(n);
            var q = a.Radius * a.YDirection.DotProduct(n);
            var r = b.Center.Subtract(a.Center).DotProduct(n);
            var amplitude = Math.Sqrt(p * p + q * q);
            if (amplitude < 1e-12 || Math.Abs(r) > amplitude + Eps)
            {
                return new XYZ[0];
            }
            var phi = Math.Atan2(q, p);
            var delta = Math.Acos(Math.Max(-1, Math.Min(1, r / amplitude)));
            return new[] { a.Evaluate(phi + delta, false), a.Evaluate(phi - delta, false) };
        }
    }
}

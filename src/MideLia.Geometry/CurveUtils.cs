using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Geometry
{
    /// <summary>
    /// Reading and editing curves: end points, middle point, lengthening, unbinding, reversing,
    /// comparing and checking that curves join up.
    /// </summary>
    public static class CurveUtils
    {
        /// <summary>Distance under which two end points count as joined.</summary>
        public const double ConnectionTolerance = 0.0005;

        /// <summary>Distance under which two curves count as equal when none is given.</summary>
        public const double EqualityTolerance = 1e-6;

        /// <summary>End point 0 (start) or 1 (end) of the curve. Throws for an unbound curve.</summary>
        public static XYZ GetEndPoint(Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }

        /// <summary>The point halfway along the curve.</summary>
        public static XYZ GetMiddlePointOfCurve(this Curve curve)
        {
            if (curve == null)
                return null;
            return curve.Evaluate(0.5, true);
        }

        /// <summary>
        /// Lengthens the curve by startDistance before its start and endDistance past its end,
        /// measured along the curve; negative distances shorten it. Null when nothing would be left.
        /// </summary>
        public static Curve LenthenCurve(this Curve curve, double startDistance, double endDistance)
        {
            if (curve == null)
                return null;
            var line = curve as Line;
            if (line != null)
                return LineUtils.LengthenLine(line, startDistance, endDistance);
            var arc = curve as Arc;
            if (arc != null)
            {
                var start = arc.GetEndPoint(0);
                var end = arc.GetEndPoint(1);
                var xAxis = arc.XDirection.Normalize();
                var yAxis = arc.YDirection.Normalize();
                var startAngle = AngleOnArc(arc, start, xAxis, yAxis);
                var endAngle = AngleOnArc(arc, end, xAxis, yAxis);
                while (endAngle <= startAngle)
                    endAngle += 2 * Math.PI;
                var newStartAngle = startAngle - startDistance / arc.Radius;
                var newEndAngle = endAngle + endDistance / arc.Radius;
                if ((newEndAngle - newStartAngle) * arc.Radius < LineUtils.ShortCurveTolerance)
                    return null;
                return Arc.Create(arc.Center, arc.Radius, newStartAngle, newEndAngle, xAxis, yAxis);
            }

            var startParameter = curve.GetEndParameter(0);
            var endParameter = curve.GetEndParameter(1);
            var parameterPerLength = (endParameter - startParameter) / curve.Length;
            var copy = curve.Clone();
            copy.MakeBound(startParameter - startDistance * parameterPerLength, endParameter + endDistance * parameterPerLength);
            return copy;
        }

        /// <summary>
        /// The unbound form of the curve: the endless line along a line, the whole circle of an
        /// arc. Other curves have no unbound form here and come back as they are.
        /// </summary>
        public static Curve MakeUnbound(this Curve curve)
        {
            if (curve == null)
                return null;
            if (!curve.IsBound)
                return curve;
            var line = curve as Line;
            if (line != null)
                return LineUtils.MakeLineUnbound(line);
            var arc = curve as Arc;
            if (arc != null)
                return Arc.Create(arc.Center, arc.Radius, 0, 2 * Math.PI, arc.XDirection, arc.YDirection);
            return curve;
        }

        /// <summary>The same curve running the other way.</summary>
        public static Curve ReverseCurve(this Curve curve)
        {
            if (curve == null)
                return null;
            return curve.CreateReversed();
        }

        /// <summary>
        /// True when the curves have the same end points, in the same or in reversed order, and
        /// (for curved ones) the same middle point.
        /// </summary>
        public static bool IsCurvesEqual(this Curve first, Curve second, double tolerance)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first == null || second == null)
                return false;
            if (first.IsBound != second.IsBound)
                return false;
            if (!first.IsBound)
            {
                var l1 = first as Line;
                var l2 = second as Line;
                if (l1 != null && l2 != null)
                    return LineUtils.AreLinesEqual(l1, l2, tolerance)
                           || LineUtils.AreLinesEqual(l1, Line.CreateUnbound(l2.Origin, l2.Direction.Negate()), tolerance)
                           || (l1.Direction.CrossProduct(l2.Direction).GetLength() <= tolerance
                               && l1.Project(l2.Origin).Distance <= tolerance);
                return false;
            }

            var a0 = first.GetEndPoint(0);
            var a1 = first.GetEndPoint(1);
            var b0 = second.GetEndPoint(0);
            var b1 = second.GetEndPoint(1);
            var sameOrder = a0.DistanceTo(b0) <= tolerance && a1.DistanceTo(b1) <= tolerance;
            var reversed = a0.DistanceTo(b1) <= tolerance && a1.DistanceTo(b0) <= tolerance;
            if (!sameOrder && !reversed)
                return false;
            if (first is Line && second is Line)
                return true;
            return first.Evaluate(0.5, true).DistanceTo(second.Evaluate(0.5, true)) <= tolerance;
        }

        public static bool IsCurvesEqual(this Curve first, Curve second)
        {
            return IsCurvesEqual(first, second, EqualityTolerance);
        }

        /// <summary>True when the curve equals any curve of the list.</summary>
        public static bool IsCurvesEqual(this Curve curve, IEnumerable<Curve> curves)
        {
            if (curves == null)
                return false;
            return curves.Any(c => IsCurvesEqual(curve, c, EqualityTolerance));
        }

        /// <summary>True when an end of one curve touches an end of the other.</summary>
        public static bool AreConnected(Curve first, Curve second)
        {
            if (first == null || second == null || !first.IsBound || !second.IsBound)
                return false;
            for (var i = 0; i < 2; i++)
            {
                for (var j = 0; j < 2; j++)
                {
                    if (first.GetEndPoint(i).DistanceTo(second.GetEndPoint(j)) <= ConnectionTolerance)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the curves, in the given order, form a closed loop: each one ends where the
        /// next starts and the last ends where the first starts.
        /// </summary>
        public static bool CheckIfLoopIsClosed(List<Curve> curves)
        {
            if (curves == null || curves.Count == 0 || curves.Any(c => c == null || !c.IsBound))
                return false;
            for (var i = 0; i < curves.Count; i++)
            {
                var current = curves[i];
                var next = curves[(i + 1) % curves.Count];
                if (current.GetEndPoint(1).DistanceTo(next.GetEndPoint(0)) > ConnectionTolerance)
                    return false;
            }
            return true;
        }

        /// <summary>Distance between two parallel lines: from the first's start to the second's unbound line.</summary>
        public static double GetDistanceBetweenParallelLines(Curve first, Curve second)
        {
            var point = first.GetEndPoint(0);
            var origin = second.GetEndPoint(0);
            var direction = (second.GetEndPoint(1) - origin).Normalize();
            var v = point - origin;
            return (v - direction * v.DotProduct(direction)).GetLength();
        }

        /// <summary>
        /// The tessellated points of all curves in order, without repeating the point where one
        /// curve ends and the next starts, and without closing the polygon again at the end.
        /// </summary>
        public static List<XYZ> TessellatePointsOfCurves(IEnumerable<Curve> curves)
        {
            var points = new List<XYZ>();
            if (curves == null)
                return points;
            foreach (var curve in curves)
            {
                if (curve == null)
                    continue;
                foreach (var point in curve.Tessellate())
                {
                    if (points.Count > 0 && points[points.Count - 1].DistanceTo(point) <= ConnectionTolerance)
                        continue;
                    points.Add(point);
                }
            }
            if (points.Count > 1 && points[0].DistanceTo(points[points.Count - 1]) <= ConnectionTolerance)
                points.RemoveAt(points.Count - 1);
            return points;
        }

        private static double AngleOnArc(Arc arc, XYZ point, XYZ xAxis, XYZ yAxis)
        {
            var v = point - arc.Center;
            return Math.Atan2(v.DotProduct(yAxis), v.DotProduct(xAxis));
        }
    }
}

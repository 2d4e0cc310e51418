using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Geometry.Extensions
{
    /// <summary>Comparing points, curves and curve loops, and reading points of a curve.</summary>
    public static class GeometryEqualityExtensions
    {
        public const double Tolerance = 1e-6;

        /// <summary>True when the points coincide within Tolerance.</summary>
        public static bool AreEqual(this XYZ first, XYZ second)
        {
            if (first == null || second == null)
                return first == null && second == null;
            return first.DistanceTo(second) <= Tolerance;
        }

        /// <summary>AreEqual under the name the CNC export calls it by.</summary>
        public static bool ArePointsEqual(this XYZ first, XYZ second)
        {
            return first.AreEqual(second);
        }

        /// <summary>The point halfway along the curve, under the name the CNC export calls it by.</summary>
        public static XYZ MiddlePoint(this Curve curve)
        {
            return curve.GetMiddlePointOfCurve();
        }

        /// <summary>True when the curves have the same ends (either way round) and, for curved ones, the same middle.</summary>
        public static bool AreEqual(this Curve first, Curve second)
        {
            return CurveUtils.IsCurvesEqual(first, second, Tolerance);
        }

        /// <summary>True when both loops have the same number of curves and every curve of one equals a curve of the other.</summary>
        public static bool AreEqual(this List<Curve> first, List<Curve> second)
        {
            if (first == null || second == null)
                return first == null && second == null;
            if (first.Count != second.Count)
                return false;
            return first.All(a => second.Any(b => AreEqual(a, b))) && second.All(b => first.Any(a => AreEqual(a, b)));
        }

        /// <summary>True when each coordinate of the points differs by no more than Tolerance.</summary>
        public static bool IsTwoPointsEqualByDoubleComparison(this XYZ first, XYZ second)
        {
            if (first == null || second == null)
                return first == null && second == null;
            return Math.Abs(first.X - second.X) <= Tolerance
                   && Math.Abs(first.Y - second.Y) <= Tolerance
                   && Math.Abs(first.Z - second.Z) <= Tolerance;
        }

        /// <summary>End point 0 (start) or 1 (end) of the curve.</summary>
        public static XYZ EndPoint(this Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }

        /// <summary>The curve's start, middle and end points.</summary>
        public static List<XYZ> GetCurvePoints(this Curve curve)
        {
            return new List<XYZ> { curve.GetEndPoint(0), curve.Evaluate(0.5, true), curve.GetEndPoint(1) };
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Geometry.DataClasses;

namespace MideLia.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Splits a host's closed outline into bottom, right, top and left curves, seen in the
    /// host's frame (left to right, bottom to top).
    /// </summary>
    public static class ProfileCurveModelAnalyzer
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Sides are the curves that run along bottomToTop at the outline's leftmost or rightmost
        /// extent; every other curve is bottom or top by whether its middle lies below or above
        /// the middle of the outline. The sides are ordered to follow the loop bottom → right →
        /// top → left; the sides run up the right and down the left, and the bottom and top both
        /// run right to left (the plates are placed inwards of them by the same rule). The transform, when given, is applied first. With
        /// keepUnCut the uncut lists get copies of the bottom and top.
        /// </summary>
        public static ProfileCurveModel GetProfileCurveModel(CurveArray profile, Transform transform, XYZ leftToRight,
            XYZ bottomToTop, bool keepUnCut)
        {
            var curves = new List<Curve>();
            if (profile != null)
            {
                foreach (Curve curve in profile)
                {
                    if (curve != null)
                        curves.Add(transform != null ? curve.CreateTransformed(transform) : curve);
                }
            }
            return GetProfileCurveModel(curves, leftToRight, bottomToTop, keepUnCut);
        }

        public static ProfileCurveModel GetProfileCurveModel(List<Curve> curves, XYZ leftToRight, XYZ bottomToTop, bool keepUnCut)
        {
            var model = new ProfileCurveModel();
            if (curves == null || curves.Count == 0)
                return model;
            var x = leftToRight.Normalize();
            var y = bottomToTop.Normalize();
            var points = curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            var minX = points.Min(p => p.DotProduct(x));
            var maxX = points.Max(p => p.DotProduct(x));
            var midY = (points.Min(p => p.DotProduct(y)) + points.Max(p => p.DotProduct(y))) / 2;

            foreach (var curve in curves)
            {
                var start = curve.GetEndPoint(0);
                var end = curve.GetEndPoint(1);
                var isAlongY = curve is Line && VectorUtils.IsCollinearVectors(end - start, y, 1e-6);
                var atX = (start.DotProduct(x) + end.DotProduct(x)) / 2;
                if (isAlongY && Math.Abs(atX - minX) < 1e-4)
                    model.LeftSideCurves.Add(Orient(curve, y.Negate()));
                else if (isAlongY && Math.Abs(atX - maxX) < 1e-4)
                    model.RightSideCurves.Add(Orient(curve, y));
                else if (curve.Evaluate(0.5, true).DotProduct(y) < midY)
                    model.BottomCurves.Add(Orient(curve, x.Negate()));
                else
                    model.TopCurves.Add(Orient(curve, x.Negate()));
            }

            model.BottomCurves = model.BottomCurves.OrderBy(c => Middle(c).DotProduct(x)).ToList();
            model.RightSideCurves = model.RightSideCurves.OrderBy(c => Middle(c).DotProduct(y)).ToList();
            model.TopCurves = model.TopCurves.OrderByDescending(c => Middle(c).DotProduct(x)).ToList();
            model.LeftSideCurves = model.LeftSideCurves.OrderByDescending(c => Middle(c).DotProduct(y)).ToList();
            if (keepUnCut)
            {
                model.BottomCurvesUnCut = model.BottomCurves.ToList();
                model.TopCurvesUnCut = model.TopCurves.ToList();
            }
            return model;
        }

        private static XYZ Middle(Curve curve)
        {
            return curve.Evaluate(0.5, true);
        }

        /// <summary>The curve turned so it runs along the direction (ties keep it as it is).</summary>
        private static Curve Orient(Curve curve, XYZ direction)
        {
            var along = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).DotProduct(direction);
            return along < -Tolerance ? curve.CreateReversed() : curve;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Geometry.DataClasses
{
    /// <summary>
    /// A host's closed outline split into its four sides: bottom curves (running left to right),
    /// right side curves (bottom to top), top curves (left to right, as the plates are laid from
    /// the left end) and left side curves (top to bottom). The uncut lists keep the top and bottom as they were before any later cut.
    /// </summary>
    public class ProfileCurveModel
    {
        public ProfileCurveModel()
        {
            BottomCurves = new List<Curve>();
            LeftSideCurves = new List<Curve>();
            RightSideCurves = new List<Curve>();
            TopCurves = new List<Curve>();
            BottomCurvesUnCut = new List<Curve>();
            TopCurvesUnCut = new List<Curve>();
        }

        public ProfileCurveModel(List<Curve> bottomCurves, List<Curve> leftSideCurves, List<Curve> rightSideCurves,
            List<Curve> topCurves)
        {
            BottomCurves = Copy(bottomCurves);
            LeftSideCurves = Copy(leftSideCurves);
            RightSideCurves = Copy(rightSideCurves);
            TopCurves = Copy(topCurves);
            BottomCurvesUnCut = Copy(bottomCurves);
            TopCurvesUnCut = Copy(topCurves);
        }

        /// <summary>A copy whose lists can be changed without touching the original.</summary>
        public ProfileCurveModel(ProfileCurveModel other)
        {
            BottomCurves = Copy(other.BottomCurves);
            LeftSideCurves = Copy(other.LeftSideCurves);
            RightSideCurves = Copy(other.RightSideCurves);
            TopCurves = Copy(other.TopCurves);
            BottomCurvesUnCut = Copy(other.BottomCurvesUnCut);
            TopCurvesUnCut = Copy(other.TopCurvesUnCut);
        }

        public List<Curve> BottomCurves { get; set; }
        public List<Curve> LeftSideCurves { get; set; }
        public List<Curve> RightSideCurves { get; set; }
        public List<Curve> TopCurves { get; set; }
        public List<Curve> BottomCurvesUnCut { get; set; }
        public List<Curve> TopCurvesUnCut { get; set; }

        /// <summary>All curves, bottom first, then right, top and left: the outline's loop order.</summary>
        public List<Curve> AllCurves => GetAllCurvesInContiniousManerLikeInCurveArray();

        /// <summary>The curves in the order they follow each other round the outline, starting at the bottom left
        /// (the top is walked back from right to left).</summary>
        public List<Curve> GetAllCurvesInContiniousManerLikeInCurveArray()
        {
            var result = new List<Curve>();
            result.AddRange(BottomCurves);
            result.AddRange(RightSideCurves);
            result.AddRange(Enumerable.Reverse(TopCurves).Select(c => c.CreateReversed()));
            result.AddRange(LeftSideCurves);
            return result;
        }

        /// <summary>True when the outline is made of three curves, as a triangular opening's is.</summary>
        public bool IsTriangle()
        {
            return AllCurves.Count == 3;
        }

        /// <summary>Moves every curve (also the uncut ones) by the transform.</summary>
        public void ApplyTransform(Transform transform)
        {
            if (transform == null)
                return;
            BottomCurves = Transformed(BottomCurves, transform);
            LeftSideCurves = Transformed(LeftSideCurves, transform);
            RightSideCurves = Transformed(RightSideCurves, transform);
            TopCurves = Transformed(TopCurves, transform);
            BottomCurvesUnCut = Transformed(BottomCurvesUnCut, transform);
            TopCurvesUnCut = Transformed(TopCurvesUnCut, transform);
        }

        /// <summary>
        /// Where the line through the point along the direction meets the top curves; of several
        /// hits the one farthest along the direction. When nothing is hit: null with
        /// nullWhenNotFound, otherwise an InvalidOperationException.
        /// </summary>
        public XYZ IntersectWithTop(XYZ point, XYZ direction, bool nullWhenNotFound)
        {
            var ray = LineUtils.NewLineUnbound(point, direction);
            XYZ best = null;
            if (ray != null)
            {
                foreach (var curve in TopCurves)
                {
                    var hit = IntersectionUtils.GetCurvesIntersectionPoint(curve, ray);
                    if (hit == null)
                        continue;
                    if (best == null || (hit - best).DotProduct(direction) > 0)
                        best = hit;
                }
            }
            if (best == null && !nullWhenNotFound)
                throw new InvalidOperationException("The line does not meet the top of the profile.");
            return best;
        }

        private static List<Curve> Copy(IEnumerable<Curve> curves)
        {
            return curves == null ? new List<Curve>() : curves.ToList();
        }

        private static List<Curve> Transformed(IEnumerable<Curve> curves, Transform transform)
        {
            return curves.Select(c => c.CreateTransformed(transform)).ToList();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Reads the contour of a panel made of one or more parts, seen along the frame vectors
    /// (left to right, bottom to top, normal): the outline split into sides, the inner contours
    /// (runs of the outline that turn into the panel), the holes (round ones apart) and the curves
    /// where the panel's parts meet each other. Everything is taken on the parts' back face (the
    /// face lowest along the normal) and is filled by CalculateProfileFromParts.
    /// </summary>
    public class ContourAnalyzerByVectors
    {
        private const double Tolerance = 1e-6;

        private readonly List<Element> _parts;
        private readonly FrameVectorBase _frameVectors;
        private readonly BoundingPlanes _framePlanes;

        public ContourAnalyzerByVectors(IEnumerable<Element> parts, FrameVectorBase frameVectors, BoundingPlanes framePlanes)
        {
            _parts = parts?.Where(x => x != null).ToList() ?? new List<Element>();
            _frameVectors = frameVectors ?? throw new ArgumentNullException(nameof(frameVectors));
            _framePlanes = framePlanes;
            ResetResults();
        }

        /// <summary>
        /// Bottom-left corner (BLP) and top-right corner (TRP) of the contour's box along the frame
        /// vectors; null until the profile is calculated.
        /// </summary>
        public BoxCornerPoints CornerPoints { get; private set; }

        /// <summary>The outline split into sides, with its inner contours.</summary>
        public ContourProfileByVectors ProfileByV { get; private set; }

        public List<Curve> BottomSideWithoutInnerCotourLoops { get; private set; }

        public List<Curve> TopSideWithoutInnerCotourLoops { get; private set; }

        public List<Curve> LeftSideWithoutInnerCotourLoops { get; private set; }

        public List<Curve> RightSideWithoutInnerCotourLoops { get; private set; }

        /// <summary>Runs of outline curves that turn into the panel, each in loop order.</summary>
        public List<List<Curve>> InnerContourCurves { get; private set; }

        /// <summary>Holes of the panel that are not made of arcs only.</summary>
        public List<List<Curve>> InnerLoops { get; private set; }

        /// <summary>Holes of the panel made of arcs only (drillings).</summary>
        public List<List<Curve>> RoundLoops { get; private set; }

        /// <summary>Curves where two parts of the panel meet: inside the outline, not holes.</summary>
        public List<Curve> AdditionalCurves { get; private set; }

        /// <summary>
        /// Reads the parts' back faces and fills every result. With keepUnCut the uncut bottom and
        /// top of the profile keep copies of the bottom and top curves.
        /// </summary>
        public void CalculateProfileFromParts(bool keepUnCut)
        {
            ResetResults();
            var normal = _frameVectors.Normal.Normalize();
            var faces = _parts.Select(GetBackFace).Where(x => x != null).ToList();
            if (faces.Count == 0)
            {
                return;
            }

            // All parts' faces are moved onto the plane of the lowest one, so the contour is flat.
            var baseLevel = faces.Min(f => f.Origin.DotProduct(normal));
            var outerCurves = new List<Curve>();
            foreach (var face in faces)
            {
                var shift = Transform.CreateTranslation(normal.Multiply(baseLevel - face.Origin.DotProduct(normal)));
                var loops = face.GetEdgesAsCurveLoops()
                    .Select(loop => loop.Select(c => c.CreateTransformed(shift)).ToList())
                    .Where(loop => loop.Count > 0)
                    .OrderByDescending(loop => Math.Abs(SignedArea(loop)))
                    .ToList();
                if (loops.Count == 0)
                {
                    continue;
                }
                outerCurves.AddRange(loops[0]);
                foreach (var hole in loops.Skip(1))
                {
                    if (hole.All(c => c is Arc))
                    {
                        RoundLoops.Add(hole);
                    }
                    else
                    {
                        InnerLoops.Add(hole);
                    }
                }
            }

            // Edges two parts share lie inside the panel: they are kept apart, the rest is the outline.
            var outline = new List<Curve>();
            foreach (var curve in outerCurves)
            {
                if (outerCurves.Any(other => !ReferenceEquals(other, curve) && AreSameCurve(curve, other)))
                {
                    if (!AdditionalCurves.Any(x => AreSameCurve(x, curve)))
                    {
                        AdditionalCurves.Add(curve);
                    }
                }
                else
                {
                    outline.Add(curve);
                }
            }
            if (outline.Count == 0)
            {
                return;
            }

            var ordered = OrderAsChain(outline);
            InnerContourCurves = FindInnerContours(ordered);
            var sides = ProfileCurveModelAnalyzer.GetProfileCurveModel(ordered, _frameVectors.LeftToRight,
                _frameVectors.BottomToTop, keepUnCut);
            ProfileByV = new ContourProfileByVectors(sides, InnerContourCurves);

            var inner = InnerContourCurves.SelectMany(x => x).ToList();
            BottomSideWithoutInnerCotourLoops = WithoutCurves(sides.BottomCurves, inner);
            TopSideWithoutInnerCotourLoops = WithoutCurves(sides.TopCurves, inner);
            LeftSideWithoutInnerCotourLoops = WithoutCurves(sides.LeftSideCurves, inner);
            RightSideWithoutInnerCotourLoops = WithoutCurves(sides.RightSideCurves, inner);

            CornerPoints = new BoxCornerPoints(GetContourPlanes(ordered, normal), _framePlanes);
        }

        private void ResetResults()
        {
            CornerPoints = null;
            ProfileByV = null;
            BottomSideWithoutInnerCotourLoops = new List<Curve>();
            TopSideWithoutInnerCotourLoops = new List<Curve>();
            LeftSideWithoutInnerCotourLoops = new List<Curve>();
            RightSideWithoutInnerCotourLoops = new List<Curve>();
            InnerContourCurves = new List<List<Curve>>();
            InnerLoops = new List<List<Curve>>();
            RoundLoops = new List<List<Curve>>();
            AdditionalCurves = new List<Curve>();
        }

        /// <summary>The planar face of the part facing against the frame normal, lowest along it.</summary>
        private PlanarFace GetBackFace(Element part)
        {
            var normal = _frameVectors.Normal.Normalize();
            var solids = part.get_Geometry(new Options())?.OfType<Solid>().Where(s => s != null) ?? Enumerable.Empty<Solid>();
            return solids
                .SelectMany(s => s.Faces.Cast<Face>())
                .OfType<PlanarFace>()
                .Where(f => f.FaceNormal.Normalize().DotProduct(normal) < -1 + 1e-6)
                .OrderBy(f => f.Origin.DotProduct(normal))
                .FirstOrDefault();
        }

        /// <summary>
        /// Outline curves whose middle lies off the convex hull of the outline turn into the panel;
        /// consecutive ones form one inner contour.
        /// </summary>
        private List<List<Curve>> FindInnerContours(List<Curve> ordered)
        {
            var hull = ConvexHull(ordered.SelectMany(c => new[] { c.GetEndPoint(0), c.Evaluate(0.5, true), c.GetEndPoint(1) })
                .Select(ToUv).ToList());
            var isInner = ordered.Select(c => !IsOnHull(ToUv(c.Evaluate(0.5, true)), hull)).ToList();
            var result = new List<List<Curve>>();
            if (isInner.All(x => x) || !isInner.Any(x => x))
            {
                return result;
            }

            // Start right after an outline curve so a run that wraps past the list's end stays whole.
            var start = isInner.FindIndex(x => !x) + 1;
            List<Curve> run = null;
            for (var i = 0; i < ordered.Count; i++)
            {
                var index = (start + i) % ordered.Count;
                if (isInner[index])
                {
                    if (run == null)
                    {
                        run = new List<Curve>();
                        result.Add(run);
                    }
                    run.Add(ordered[index]);
                }
                else
                {
                    run = null;
                }
            }
            return result;
        }

        private BoundingPlanes GetContourPlanes(List<Curve> curves, XYZ normal)
        {
            var x = _frameVectors.LeftToRight.Normalize();
            var y = _frameVectors.BottomToTop.Normalize();
            var points = curves.SelectMany(c => new[] { c.GetEndPoint(0), c.Evaluate(0.5, true), c.GetEndPoint(1) }).ToList();
            var origin = points[0];
            Func<XYZ, XYZ> extremeMin = axis => points.OrderBy(p => p.DotProduct(axis)).First();
            Func<XYZ, XYZ> extremeMax = axis => points.OrderByDescending(p => p.DotProduct(axis)).First();
            var back = Plane.CreateByNormalAndOrigin(normal.Negate(), origin);
            var front = Plane.CreateByNormalAndOrigin(normal, origin);
            return new BoundingPlanes(
                Plane.CreateByNormalAndOrigin(x.Negate(), extremeMin(x)),
                Plane.CreateByNormalAndOrigin(x, extremeMax(x)),
                Plane.CreateByNormalAndOrigin(y, extremeMax(y)),
                Plane.CreateByNormalAndOrigin(y.Negate(), extremeMin(y)),
                front,
                back);
        }

        /// <summary>Puts the curves one after another, each starting where the previous one ends.</summary>
        private static List<Curve> OrderAsChain(List<Curve> curves)
        {
            var left = curves.ToList();
            var result = new List<Curve> { left[0] };
            left.RemoveAt(0);
            while (left.Count > 0)
            {
                var end = result[result.Count - 1].GetEndPoint(1);
                var nextIndex = left.FindIndex(c => c.GetEndPoint(0).IsAlmostEqualTo(end) || c.GetEndPoint(1).IsAlmostEqualTo(end));
                if (nextIndex < 0)
                {
                    // A gap: continue from the nearest curve so every curve is kept.
                    nextIndex = left
                        .Select((c, i) => new { i, d = Math.Min(c.GetEndPoint(0).DistanceTo(end), c.GetEndPoint(1).DistanceTo(end)) })
                        .OrderBy(a => a.d).First().i;
                }
                var next = left[nextIndex];
                left.RemoveAt(nextIndex);
                result.Add(next.GetEndPoint(0).DistanceTo(end) <= next.GetEndPoint(1).DistanceTo(end) ? next : next.CreateReversed());
            }
            return result;
        }

        private static bool AreSameCurve(Curve a, Curve b)
        {
            if (a.GetType() != b.GetType() || Math.Abs(a.Length - b.Length) > 1e-4)
            {
                return false;
            }
            var sameWay = a.GetEndPoint(0).IsAlmostEqualTo(b.GetEndPoint(0)) && a.GetEndPoint(1).IsAlmostEqualTo(b.GetEndPoint(1));
            var otherWay = a.GetEndPoint(0).IsAlmostEqualTo(b.GetEndPoint(1)) && a.GetEndPoint(1).IsAlmostEqualTo(b.GetEndPoint(0));
            return (sameWay || otherWay) && a.Evaluate(0.5, true).IsAlmostEqualTo(b.Evaluate(0.5, true));
        }

        private static List<Curve> WithoutCurves(IEnumerable<Curve> curves, List<Curve> removed)
        {
            return curves.Where(c => !removed.Any(r => AreSameCurve(r, c))).ToList();
        }

        private UV ToUv(XYZ point)
        {
            return new UV(point.DotProduct(_frameVectors.LeftToRight.Normalize()), point.DotProduct(_frameVectors.BottomToTop.Normalize()));
        }

        private double SignedArea(List<Curve> loop)
        {
            var points = loop.Select(c => ToUv(c.GetEndPoint(0))).ToList();
            var area = 0.0;
            for (var i = 0; i < points.Count; i++)
            {
                var a = points[i];
                var b = points[(i + 1) % points.Count];
                area += a.U * b.V - b.U * a.V;
            }
            return area / 2;
        }

        /// <summary>Convex hull of the points, counter-clockwise (monotone chain).</summary>
        private static List<UV> ConvexHull(List<UV> points)
        {
            var sorted = points.OrderBy(p => p.U).ThenBy(p => p.V).ToList();
            if (sorted.Count < 3)
            {
                return sorted;
            }
            var hull = new List<UV>();
            for (var pass = 0; pass < 2; pass++)
            {
                var startCount = hull.Count;
                foreach (var p in sorted)
                {
                    while (hull.Count >= startCount + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) <= Tolerance)
                    {
                        hull.RemoveAt(hull.Count - 1);
                    }
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
                sorted.Reverse();
            }
            return hull;
        }

        private static bool IsOnHull(UV point, List<UV> hull)
        {
            for (var i = 0; i < hull.Count; i++)
            {
                var a = hull[i];
                var b = hull[(i + 1) % hull.Count];
                var length = Math.Sqrt((b.U - a.U) * (b.U - a.U) + (b.V - a.V) * (b.V - a.V));
                if (length < Tolerance)
                {
                    continue;
                }
                var distance = Math.Abs(Cross(a, b, point)) / length;
                var along = ((point.U - a.U) * (b.U - a.U) + (point.V - a.V) * (b.V - a.V)) / (length * length);
                if (distance < 1e-4 && along > -Tolerance && along < 1 + Tolerance)
                {
                    return true;
                }
            }
            return false;
        }

        private static double Cross(UV o, UV a, UV b)
        {
            return (a.U - o.U) * (b.V - o.V) - (a.V - o.V) * (b.U - o.U);
        }
    }
}

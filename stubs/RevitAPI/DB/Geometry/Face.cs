// Stands in for the host's API (Autodesk.Revit.DB.Face, PlanarFace): a bounded face of a solid. The stand-in's faces
// are planar polygons (outer loop first, then holes) with real projection and curve intersection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        public Reference Reference { get; internal set; }

        public abstract double Area { get; }

        public abstract EdgeArrayArray EdgeLoops { get; }

        public abstract bool IsInside(UV point);

        public abstract SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results);

        public SetComparisonResult Intersect(Curve curve)
        {
            return Intersect(curve, out _);
        }

        public IList<CurveLoop> GetEdgesAsCurveLoops()
        {
            return EdgeLoops.Select(loop => CurveLoop.Create(loop.Select(e => e.AsCurve()).ToList())).ToList();
        }
    }

    public class PlanarFace : Face
    {
        private readonly List<List<XYZ>> _loops;

        /// <summary>The loops are closed polygons lying in a plane with the given outward normal.</summary>
        internal PlanarFace(IList<IList<XYZ>> loops, XYZ normal)
        {
            _loops = loops.Select(l => l.ToList()).ToList();
            FaceNormal = normal.Normalize();
            Origin = _loops[0][0];
            XVector = _loops[0][1].Subtract(_loops[0][0]).Normalize();
            YVector = FaceNormal.CrossProduct(XVector).Normalize();
        }

        public XYZ FaceNormal { get; }

        public XYZ Origin { get; }

        public XYZ XVector { get; }

        public XYZ YVector { get; }

        public override double Area => Math.Abs(SignedArea(_loops[0])) - _loops.Skip(1).Sum(l => Math.Abs(SignedArea(l)));

        public override EdgeArrayArray EdgeLoops
        {
            get
            {
                var loops = new EdgeArrayArray();
                foreach (var loop in _loops)
                {
                    var edges = new EdgeArray();
                    for (var i = 0; i < loop.Count; i++)
                    {
                        edges.Append(new Edge(Line.CreateBound(loop[i], loop[(i + 1) % loop.Count])));
                    }
                    loops.Append(edges);
                }
                return loops;
            }
        }

        private UV ToUV(XYZ point)
        {
            var d = point.Subtract(Origin);
            return new UV(d.DotProduct(XVector), d.DotProduct(YVector));
        }

        private double SignedArea(IList<XYZ> loop)
        {
            var uv = loop.Select(ToUV).ToList();
            double area = 0;
            for (var i = 0; i < uv.Count; i++)
            {
                var a = uv[i];
                var b = uv[(i + 1) % uv.Count];
                area += a.U * b.V - b.U * a.V;
            }
            return area / 2;
        }

        /// <summary>Inside the outer loop and outside every hole (even-odd rule over all loops).</summary>
        public override bool IsInside(UV point)
        {
            var inside = false;
            foreach (var loop in _loops)
            {
                var uv = loop.Select(ToUV).ToList();
                for (int i = 0, j = uv.Count - 1; i < uv.Count; j = i++)
                {
                    if (OnSegment(point, uv[j], uv[i]))
                    {
                        return true;
                    }
                    if ((uv[i].V > point.V) != (uv[j].V > point.V) &&
                        point.U < (uv[j].U - uv[i].U) * (point.V - uv[i].V) / (uv[j].V - uv[i].V) + uv[i].U)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        private static bool OnSegment(UV p, UV a, UV b)
        {
            var ab = b.Subtract(a);
            var length = ab.GetLength();
            if (length < 1e-12)
            {
                return p.DistanceTo(a) < 1e-9;
            }
            var t = p.Subtract(a).DotProduct(ab) / (length * length);
            return t >= -1e-9 && t <= 1 + 1e-9 && Math.Abs(p.Subtract(a).CrossProduct(ab)) / length < 1e-9;
        }

        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            // A curve other than a line is replaced here by the chords of its tessellation, so hit
            // points lie on those chords rather than on the true curve as in Revit; an unbound
            // curve that is not a line yields no segments and so gives Disjoint.
            var points = curve.IsBound ? curve.Tessellate() : null;
            var segments = new List<Line>();
            if (curve is Line line)
            {
                segments.Add(line);
            }
            else if (points != null)
            {
                for (var i = 0; i + 1 < points.Count; i++)
                {
                    segments.Add(Line.CreateBound(points[i], points[i + 1]));
                }
            }
            var inPlane = true;
            foreach (var segment in segments)
            {
                var denominator = segment.Direction.DotProduct(FaceNormal);
                var offset = Origin.Subtract(segment.Origin).DotProduct(FaceNormal);
                if (Math.Abs(denominator) < 1e-12)
                {
                    if (Math.Abs(offset) > 1e-9)
                    {
                        inPlane = false;
                    }
                    continue;
                }
                inPlane = false;
                var s = offset / denominator;
                if (segment.IsBound && !segment.IsInside(s))
                {
                    continue;
                }
                var hit = segment.Origin.Add(segment.Direction.Multiply(s));
                var uv = ToUV(hit);
                if (IsInside(uv) && !results.Any(r => r.XYZPoint.IsAlmostEqualTo(hit, 1e-7)))
                {
                    results.Append(new IntersectionResult { XYZPoint = hit, Parameter = curve.ClosestParameterInRange(hit) });
                }
            }
            if (inPlane && segments.Count > 0)
            {
                // The curve lies in the face's plane: a subset when its ends lie on the face.
                var ends = curve.IsBound ? new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) } : new XYZ[0];
                return ends.Length > 0 && ends.All(p => IsInside(ToUV(p))) ? SetComparisonResult.Subset : SetComparisonResult.Disjoint;
            }
            return results.IsEmpty ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace MideLia.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// The outline of a frame in its plane, with the frame's offsets applied (the profile the
    /// frame members are placed in), as curves and as the polygon of their tessellated points.
    /// Points are tested in the frame's own 2D axes (left-to-right, bottom-to-top), so a point
    /// off the plane is tested by its projection.
    /// </summary>
    public class FramePolygon
    {
        private const double Tolerance = 1e-6;

        private readonly List<UV> _polygon;

        public FramePolygon(List<Curve> curves, FrameVectorBase frameVectors)
        {
            Curves = curves ?? new List<Curve>();
            FrameVectors = frameVectors;
            Points = Curves.Any() ? CurveUtils.TessellatePointsOfCurves(Curves) : new List<XYZ>();
            _polygon = Points.Select(ToUv).ToList();
        }

        public List<Curve> Curves { get; }

        public List<XYZ> Points { get; }

        public FrameVectorBase FrameVectors { get; }

        /// <summary>
        /// The polygon of the frame the updater works on: its frame manager's profile of the host
        /// in the framed layer. Null when the updater has no frame manager or the profile can't be
        /// read.
        /// </summary>
        public static FramePolygon GetFramePolygon(FramingUpdater updater)
        {
            var manager = updater?._frameManager;
            if (manager == null)
            {
                return null;
            }
            try
            {
                var curves = manager.FrameHostProfileCurveModel?.GetAllCurvesInContiniousManerLikeInCurveArray();
                return curves == null ? null : new FramePolygon(curves, manager.FramesVectors);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Whether the point lies inside the outline (on it counts with includeOnEdge).
        /// </summary>
        public bool IsInside(XYZ point, bool includeOnEdge = true)
        {
            if (point == null || _polygon.Count < 3)
            {
                return false;
            }
            var p = ToUv(point);
            var inside = false;
            for (int i = 0, j = _polygon.Count - 1; i < _polygon.Count; j = i++)
            {
                var a = _polygon[i];
                var b = _polygon[j];
                if (IsOnSegment(p, a, b))
                {
                    return includeOnEdge;
                }
                if ((a.V > p.V) != (b.V > p.V)
                    && p.U < (b.U - a.U) * (p.V - a.V) / (b.V - a.V) + a.U)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>
        /// Whether both ends and the middle of the curve lie inside the outline.
        /// </summary>
        public bool IsInside(Curve curve, bool includeOnEdge = true)
        {
            return curve != null
                   && IsInside(curve.GetEndPoint(0), includeOnEdge)
                   && IsInside(curve.GetEndPoint(1), includeOnEdge)
                   && IsInside(curve.Evaluate(0.5, true), includeOnEdge);
        }

        private UV ToUv(XYZ point)
        {
            if (FrameVectors == null)
            {
                return new UV(point.X, point.Y);
            }
            return new UV(point.DotProduct(FrameVectors.LeftToRight), point.DotProduct(FrameVectors.BottomToTop));
        }

        private static bool IsOnSegment(UV p, UV a, UV b)
        {
            var abU = b.U - a.U;
            var abV = b.V - a.V;
            var apU = p.U - a.U;
            var apV = p.V - a.V;
            var length = System.Math.Sqrt(abU * abU + abV * abV);
            if (length < Tolerance)
            {
                return System.Math.Sqrt(apU * apU + apV * apV) < Tolerance;
            }
            var cross = (abU * apV - abV * apU) / length;
            if (System.Math.Abs(cross) > Tolerance)
            {
                return false;
            }
            var dot = (apU * abU + apV * abV) / (length * length);
            return dot >= -Tolerance && dot <= 1 + Tolerance;
        }
    }
}

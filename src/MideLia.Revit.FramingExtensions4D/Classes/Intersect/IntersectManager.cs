using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Intersect
{
    /// <summary>
    /// Intersects lines lying in the frame plane with the host profile (pushed on that plane).
    /// </summary>
    public class IntersectManager
    {
        private const double Tolerance = 1e-6;

        private readonly List<List<XYZ>> _polylines = new List<List<XYZ>>();

        private readonly FrameDatumPlane _datumPlane;

        public IntersectManager(CurveArray profile, FrameDatumPlane datumPlane)
        {
            _datumPlane = datumPlane;
            foreach (Curve curve in profile)
            {
                _polylines.Add(datumPlane.PushPointsOnPlane(curve is Line
                    ? new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) }
                    : curve.Tessellate().ToList()));
            }
        }

        /// <summary>
        /// The points where the (endless) line crosses the profile, without repeats. With a
        /// maxAllowedDistance above zero only the points within that plan distance of the line's
        /// origin are kept.
        /// </summary>
        public List<XYZ> Intersect(Line line, double maxAllowedDistance)
        {
            XYZ origin = _datumPlane.PushPointsOnPlane(line.Origin);
            XYZ along = line.Direction.Normalize();
            XYZ across = _datumPlane.Normal.CrossProduct(along).Normalize();
            double u = origin.DotProduct(across);
            var result = new List<XYZ>();
            foreach (List<XYZ> points in _polylines)
            {
                for (int i = 0; i < points.Count - 1; i++)
                {
                    double u0 = points[i].DotProduct(across);
                    double u1 = points[i + 1].DotProduct(across);
                    if (Math.Abs(u1 - u0) < Tolerance || u < Math.Min(u0, u1) - Tolerance || u > Math.Max(u0, u1) + Tolerance)
                    {
                        continue;
                    }
                    XYZ hit = points[i] + (points[i + 1] - points[i]) * ((u - u0) / (u1 - u0));
                    if (result.All(x => x.DistanceTo(hit) > Tolerance)
                        && (maxAllowedDistance <= 0 || hit.Get2DDistance(origin) <= maxAllowedDistance))
                    {
                        result.Add(hit);
                    }
                }
            }
            return result;
        }
    }
}

/*
 * Finds, along a line running up the frame through a given point, the nearest profile crossings at
 * or below it and above it. The constructor turns each profile curve once into a point list: a
 * line becomes its two ends, and any other curve is tessellated. ProvideIntersection measures each
 * point on two axes: up the frame, and across it (the plane normal crossed with up). For each
 * segment that spans the point's across value, it interpolates the height of the crossing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Intersect
{
    /// <summary>
    /// Where a line up (or down) the frame meets the host's profile: the profile's curves are
    /// taken once (in the frame plane) for a whole update.
    /// </summary>
    public class ProfileIntersectionProvider : IProfileIntersectionProvider
    {
        private const double Tolerance = 1e-6;

        private readonly List<List<XYZ>> _polylines;
        private readonly FrameDatumPlane _datumPlane;

        public ProfileIntersectionProvider(CurveArray profile, FrameDatumPlane datumPlane)
        {
            _datumPlane = datumPlane;
            _polylines = new List<List<XYZ>>();
            if (profile == null)
            {
                return;
            }
            foreach (Curve curve in profile)
            {
                _polylines.Add(curve is Line
                    ? new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) }
                    : curve.Tessellate().ToList());
            }
        }

        /// <summary>
        /// The points where the line through the point along the direction meets the profile:
        /// the last crossing at or before the point and the first crossing after it (null where
        /// there is none).
        /// </summary>
        public void ProvideIntersection(Document doc, XYZ lineStartPoint, XYZ frameBottomToTopDirection,
            out XYZ startPoint, out XYZ endPoint)
        {
            startPoint = null;
            endPoint = null;
            if (lineStartPoint == null || frameBottomToTopDirection == null || _datumPlane?.Normal == null)
            {
                return;
            }
            XYZ up = frameBottomToTopDirection.Normalize();
            XYZ across = _datumPlane.Normal.CrossProduct(up);
            // A direction parallel to the plane normal leaves no across axis, so both points stay
            // null.
            if (across.GetLength() < Tolerance)
            {
                return;
            }
            across = across.Normalize();
            double u = lineStartPoint.DotProduct(across);
            double v0 = lineStartPoint.DotProduct(up);

            var crossings = new List<double>();
            foreach (List<XYZ> points in _polylines)
            {
                for (int i = 0; i < points.Count - 1; i++)
                {
                    double u0 = points[i].DotProduct(across);
                    double u1 = points[i + 1].DotProduct(across);
                    // Segments with equal across values (running up the frame) give no crossing,
                    // and neither do segments that miss the point's across value; the tolerance
                    // keeps segment ends that just touch it.
                    if (Math.Abs(u1 - u0) < Tolerance || u < Math.Min(u0, u1) - Tolerance || u > Math.Max(u0, u1) + Tolerance)
                    {
                        continue;
                    }
                    // Example: u0 = 0, u1 = 4 and u = 1 give t = 0.25, a quarter of the way from
                    // va to vb.
                    double t = (u - u0) / (u1 - u0);
                    double va = points[i].DotProduct(up);
                    double vb = points[i + 1].DotProduct(up);
                    crossings.Add(va + t * (vb - va));
                }
            }
            if (!crossings.Any())
            {
                return;
            }
            // A crossing within the tolerance above the point counts as below, so a point lying on
            // the profile is its own start. Example: v0 = 2 with crossings at 0, 5 and 9 gives a
            // start 2 below the point and an end 3 above it.
            var below = crossings.Where(x => x <= v0 + Tolerance).ToList();
            var above = crossings.Where(x => x > v0 + Tolerance).ToList();
            if (below.Any())
            {
                startPoint = lineStartPoint + up * (below.Max() - v0);
            }
            if (above.Any())
            {
                endPoint = lineStartPoint + up * (above.Min() - v0);
            }
        }
    }
}

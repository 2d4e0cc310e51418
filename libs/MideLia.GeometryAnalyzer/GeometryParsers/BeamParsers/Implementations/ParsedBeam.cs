/*
 * Finds a line-based member's own axes from its location line and facing, gathers points from the
 * edges of its solids (nested instances included), and projects them onto those axes to get its
 * extents. From the extents it sets the length, width and height, six box planes and a centre
 * line; the axes must be fixed before any point is projected, since every extent is a distance
 * along them measured from the line's start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.GeometryParsers.Cuts;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// Measures a line-based member from its solids. The member's axes are: along its location
    /// line (start to end), across it (its facing direction made square to the line) and up (the
    /// third axis). The solids' vertices give the box on these axes; without solids the location
    /// line alone is used, giving a box of no width or height.
    /// </summary>
    public class ParsedBeam : IParsedBeam
    {
        public ParsedBeam(FamilyInstance beam, BoundingPlanes frameBP)
        {
            E = beam;
            FrameBP = frameBP;
            Markings = new List<MarkingInfo>();
            var line = (beam.Location as LocationCurve)?.Curve;
            // Only members placed by a curve can be measured; the start point and the along axis
            // both come from that curve.
            if (line == null)
                throw new ArgumentException("The member has no location curve.", nameof(beam));

            var start = line.GetEndPoint(0);
            var along = (line.GetEndPoint(1) - start).Normalize();
            // A null facing falls back to the model's Y axis.
            var facing = beam.FacingOrientation ?? XYZ.BasisY;
            // Removes the part of the facing that runs along the line, e.g. along (1,0,0) and
            // facing (1,1,0) give across (0,1,0).
            var across = facing - along * facing.DotProduct(along);
            // A facing parallel to the line leaves nothing, so Z is crossed in instead; for a line
            // along Z that is zero too, and X is used: (0,0,1) × X gives (0,1,0).
            if (across.GetLength() < 1e-9)
                across = along.CrossProduct(XYZ.BasisZ);
            if (across.GetLength() < 1e-9)
                across = along.CrossProduct(XYZ.BasisX);
            across = across.Normalize();
            var up = along.CrossProduct(across).Normalize();

            var points = SolidPoints(beam);
            if (points.Count == 0)
                points = new List<XYZ> { line.GetEndPoint(0), line.GetEndPoint(1) };

            // Extents are measured from the line's start, so minA is negative when the solid
            // reaches past the start point.
            double minA = double.MaxValue, maxA = double.MinValue;
            double minC = double.MaxValue, maxC = double.MinValue;
            double minU = double.MaxValue, maxU = double.MinValue;
            foreach (var p in points)
            {
                var v = p - start;
                var a = v.DotProduct(along);
                var c = v.DotProduct(across);
                var u = v.DotProduct(up);
                minA = Math.Min(minA, a); maxA = Math.Max(maxA, a);
                minC = Math.Min(minC, c); maxC = Math.Max(maxC, c);
                minU = Math.Min(minU, u); maxU = Math.Max(maxU, u);
            }

            L_by_Solids = maxA - minA;
            W_by_Solids = maxC - minC;
            H_by_Solids = maxU - minU;

            Func<double, double, double, XYZ> at = (a, c, u) => start + along * a + across * c + up * u;
            // Each plane lies on one face of the box with its normal pointing into the box, e.g.
            // the start plane at minA faces along and the end plane at maxA faces against it.
            BP = new BoundingPlanes(
                Plane.CreateByNormalAndOrigin(along, at(minA, minC, minU)),
                Plane.CreateByNormalAndOrigin(along.Negate(), at(maxA, minC, minU)),
                Plane.CreateByNormalAndOrigin(up.Negate(), at(minA, minC, maxU)),
                Plane.CreateByNormalAndOrigin(up, at(minA, minC, minU)),
                Plane.CreateByNormalAndOrigin(across.Negate(), at(minA, maxC, minU)),
                Plane.CreateByNormalAndOrigin(across, at(minA, minC, minU)));

            var midC = (minC + maxC) / 2;
            var midU = (minU + maxU) / 2;
            // With no extent along the line, a zero-length centre line could not be built, so the
            // location line is kept instead.
            if (L_by_Solids > 1e-9)
                LC_by_Solids = Line.CreateBound(at(minA, midC, midU), at(maxA, midC, midU));
            else
                LC_by_Solids = line;
        }

        public Element E { get; }
        public BoundingPlanes BP { get; }
        public BoundingPlanes FrameBP { get; set; }
        public double L_by_Solids { get; }
        public double W_by_Solids { get; }
        public double H_by_Solids { get; }
        public Curve LC_by_Solids { get; }
        public List<MarkingInfo> Markings { get; }

        private static List<XYZ> SolidPoints(Element element)
        {
            var result = new List<XYZ>();
            var geometry = element.get_Geometry(new Options());
            if (geometry == null)
                return result;
            CollectPoints(geometry, result);
            return result;
        }

        private static void CollectPoints(GeometryElement geometry, List<XYZ> result)
        {
            foreach (var item in geometry)
            {
                var solid = item as Solid;
                // Zero-volume solids add no points; instance geometry is opened and searched the
                // same way.
                if (solid != null && solid.Volume > 0)
                {
                    foreach (Edge edge in solid.Edges)
                        result.AddRange(edge.Tessellate());
                    continue;
                }
                var instance = item as GeometryInstance;
                if (instance != null)
                    CollectPoints(instance.GetInstanceGeometry(), result);
            }
        }
    }
}

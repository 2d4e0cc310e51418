using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Geometry
{
    /// <summary>
    /// Small measures of frame member lines: their length, slope and direction, which end is
    /// nearer a point, and where member ends lie against a plane.
    /// </summary>
    public static class FrameGeometryUtils
    {
        private const double Tolerance = 1e-9;

        /// <summary>The length of the curve.</summary>
        public static double GetLength(this Curve curve)
        {
            return curve.Length;
        }

        /// <summary>The element's location line (null when it is not placed by a line).</summary>
        public static Line GetLocationCurveLine(this Element element)
        {
            return element.GetLocationCurveCurve() as Line;
        }

        /// <summary>The start point of the element's location curve (null when it has none).</summary>
        public static XYZ GetLocationCurvesStartPoint(this Element element)
        {
            return element.GetLocationCurveCurve()?.GetEndPoint(0);
        }

        /// <summary>
        /// The curve running the way of the direction: reversed when it runs against it, else
        /// itself.
        /// </summary>
        public static Curve MakeCurveGoDirection(this Curve curve, XYZ direction)
        {
            XYZ along = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            return along.DotProduct(direction) < 0 ? curve.CreateReversed() : curve;
        }

        /// <summary>
        /// The angle of the curve's chord with the ground (the XY plane): 0 when level, π/2 when
        /// upright.
        /// </summary>
        public static double SlopeAngle(this Curve curve)
        {
            XYZ along = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            double length = along.GetLength();
            if (length < Tolerance)
            {
                return 0;
            }
            return Math.Asin(Math.Min(1.0, Math.Abs(along.Z) / length));
        }

        /// <summary>0 when the point is nearer the line's start, 1 when nearer its end.</summary>
        public static int GetCurveEndIndexCloserToPoint(this Line line, XYZ point)
        {
            return line.GetEndPoint(0).DistanceTo(point) <= line.GetEndPoint(1).DistanceTo(point) ? 0 : 1;
        }

        /// <summary>
        /// The given normal made perpendicular to the line (its part across the line), turned to
        /// point up (its Z not negative; when level, its Y): with the line it spans the plane the
        /// line lies on across the frame. Null when the normal runs along the line.
        /// </summary>
        public static XYZ GetPerpendicularVectorToCurveUp(this Line line, XYZ planeNormal)
        {
            XYZ direction = line.Direction.Normalize();
            XYZ across = planeNormal - direction * planeNormal.DotProduct(direction);
            if (across.GetLength() < Tolerance)
            {
                return null;
            }
            across = across.Normalize();
            bool down = Math.Abs(across.Z) > Tolerance ? across.Z < 0 : across.Y < 0;
            return down ? across.Negate() : across;
        }

        /// <summary>
        /// Which end (0 start, 1 end) of the beams' location curves lies nearest the plane (by
        /// distance to it), with the beam it belongs to; -1 (and no beam) when no beam has a curve.
        /// </summary>
        public static int GetEndPointClosestToPlane(this Plane plane, List<FamilyInstance> beams, out FamilyInstance closestBeam)
        {
            closestBeam = null;
            int closest = -1;
            double best = double.MaxValue;
            foreach (FamilyInstance beam in beams)
            {
                Curve curve = beam?.GetLocationCurveCurve();
                if (curve == null)
                {
                    continue;
                }
                for (int i = 0; i < 2; i++)
                {
                    double distance = Math.Abs((curve.GetEndPoint(i) - plane.Origin).DotProduct(plane.Normal));
                    if (distance < best)
                    {
                        best = distance;
                        closest = i;
                        closestBeam = beam;
                    }
                }
            }
            return closest;
        }

        /// <summary>True when the point lies on the plane within the tolerance.</summary>
        public static bool IsOnPlane(this Plane plane, XYZ point, double tolerance)
        {
            return Math.Abs((point - plane.Origin).DotProduct(plane.Normal.Normalize())) <= tolerance;
        }

        /// <summary>True for a zero-length vector.</summary>
        public static bool IsZero(this XYZ vector)
        {
            return vector.IsZeroLength();
        }

        /// <summary>True for an angle of +90 or -90 degrees (in radians, within 1e-6).</summary>
        public static bool Is90OrMinus90Angle(this double angle)
        {
            return Math.Abs(Math.Abs(angle) - Math.PI / 2) < 1e-6;
        }
    }
}

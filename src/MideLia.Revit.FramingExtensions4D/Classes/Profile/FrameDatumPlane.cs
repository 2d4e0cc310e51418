using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The plane a frame (or a split of it) lies in, with the frame's directions on it. Profile
    /// curves and points are pushed onto this plane before members are placed.
    /// </summary>
    public class FrameDatumPlane : FrameVectorBase
    {
        private const double Tolerance = 1e-9;

        public FrameDatumPlane(FramingHost frameHost, Plane framePlane, Arc currentArc = null)
        {
            FrameHost = frameHost;
            FramePlane = framePlane;
            CurrentArc = currentArc;
            Normal = framePlane.Normal.Normalize();

            FrameVectorBase hostVectors = frameHost?.Fv;
            LeftToRight = ProjectDirection(hostVectors?.LeftToRight) ?? framePlane.XVec.Normalize();
            BottomToTop = ProjectDirection(hostVectors?.BottomToTop) ?? framePlane.YVec.Normalize();
        }

        public FramingHost FrameHost { get; }

        public Plane FramePlane { get; }

        /// <summary>
        /// The arc of a curved host the plane is unrolled from; null for a straight host.
        /// </summary>
        public Arc CurrentArc { get; }

        /// <summary>
        /// The orthogonal projection of the point on the plane.
        /// </summary>
        public XYZ PushPointsOnPlane(XYZ point)
        {
            if (point == null)
            {
                return null;
            }
            double distance = (point - FramePlane.Origin).DotProduct(Normal);
            return point - Normal * distance;
        }

        public List<XYZ> PushPointsOnPlane(List<XYZ> points)
        {
            return points?.Select(PushPointsOnPlane).ToList();
        }

        /// <summary>
        /// The curve moved onto the plane: orthogonally, or (alongNormal false) along the world Z
        /// axis so it keeps its place in plan. A plane standing upright contains Z, so there the
        /// curve is always pushed orthogonally. Lines and arcs keep their kind.
        /// </summary>
        public Curve PushCurveOnPlane(Curve curve, bool alongNormal = true)
        {
            if (curve == null)
            {
                return null;
            }
            Func<XYZ, XYZ> push = PushPointsOnPlane;
            if (!alongNormal && Math.Abs(Normal.Z) > Tolerance)
            {
                push = PushPointAlongZ;
            }
            if (!curve.IsBound && curve is Line unbound)
            {
                // An unbound line has no end points: its origin and direction are pushed.
                XYZ origin = push(unbound.Origin);
                XYZ direction = (push(unbound.Origin + unbound.Direction) - origin).Normalize();
                return Line.CreateUnbound(origin, direction);
            }
            XYZ p0 = push(curve.GetEndPoint(0));
            XYZ p1 = push(curve.GetEndPoint(1));
            if (curve is Arc)
            {
                XYZ mid = push(curve.Evaluate(0.5, true));
                return Arc.Create(p0, p1, mid);
            }
            return Line.CreateBound(p0, p1);
        }

        /// <summary>
        /// The curve moved along pushVector (its part in the plane) by offset, and kept on the
        /// plane.
        /// </summary>
        public Curve GetCurvePushedAlongsideCurve(Curve curve, XYZ pushVector, double offset)
        {
            if (curve == null)
            {
                return null;
            }
            XYZ direction = ProjectDirection(pushVector) ?? XYZ.Zero;
            Curve moved = curve.CreateTransformed(Transform.CreateTranslation(direction * offset));
            return PushCurveOnPlane(moved);
        }

        /// <summary>
        /// The direction a member at the point faces: the plane normal, or on a curved host the
        /// level direction from the arc center to the point.
        /// </summary>
        public XYZ GetRotateVector(XYZ point)
        {
            if (CurrentArc == null || point == null)
            {
                return Normal;
            }
            XYZ radial = point - CurrentArc.Center;
            radial = new XYZ(radial.X, radial.Y, 0);
            return radial.GetLength() < Tolerance ? Normal : radial.Normalize();
        }

        /// <summary>
        /// Angle between the bottom-to-top direction and the ground: 0 for a level frame, π/2 for
        /// an upright one.
        /// </summary>
        public double GetBottomToTopSlopeWithGround()
        {
            double horizontal = Math.Sqrt(BottomToTop.X * BottomToTop.X + BottomToTop.Y * BottomToTop.Y);
            return Math.Atan2(Math.Abs(BottomToTop.Z), horizontal);
        }

        /// <summary>
        /// On a curved host the highest point of the profile is found off the plane; it is taken
        /// back onto the plane along the given direction. On a straight host the point is kept.
        /// </summary>
        public XYZ RecalculateMiddlePointIfArc(XYZ point, XYZ direction)
        {
            if (CurrentArc == null || point == null)
            {
                return point;
            }
            XYZ d = direction?.Normalize();
            if (d == null || Math.Abs(d.DotProduct(Normal)) < Tolerance)
            {
                return PushPointsOnPlane(point);
            }
            double t = (FramePlane.Origin - point).DotProduct(Normal) / d.DotProduct(Normal);
            return point + d * t;
        }

        /// <summary>
        /// The orthogonal projection of the point on the plane (same as PushPointsOnPlane).
        /// </summary>
        public XYZ PointProjectionOnPlane(XYZ point)
        {
            return PushPointsOnPlane(point);
        }

        /// <summary>
        /// A distance measured on the plane, taken onto the frame's surface: unchanged on a straight
        /// host; on a curved host the chord of that length becomes the arc it spans.
        /// </summary>
        public double GetDistanceOnSurface(double distance)
        {
            if (CurrentArc == null || CurrentArc.Radius < Tolerance)
            {
                return distance;
            }
            double half = distance / (2 * CurrentArc.Radius);
            if (Math.Abs(half) >= 1)
            {
                return distance;
            }
            return 2 * CurrentArc.Radius * Math.Asin(half);
        }

        /// <summary>
        /// The distance between two points on the frame's surface: along the direction on a straight
        /// host, along the arc (at the arc's radius) on a curved host.
        /// </summary>
        public double GetDistanceOnSurface(XYZ p1, XYZ p2, XYZ direction)
        {
            if (CurrentArc == null)
            {
                return Math.Abs((p2 - p1).DotProduct(direction.Normalize()));
            }
            XYZ r1 = new XYZ(p1.X - CurrentArc.Center.X, p1.Y - CurrentArc.Center.Y, 0);
            XYZ r2 = new XYZ(p2.X - CurrentArc.Center.X, p2.Y - CurrentArc.Center.Y, 0);
            if (r1.GetLength() < Tolerance || r2.GetLength() < Tolerance)
            {
                return p1.DistanceTo(p2);
            }
            return r1.AngleTo(r2) * CurrentArc.Radius;
        }

        /// <summary>
        /// The point where the line really crosses the plane (not the projection of the line on
        /// it); null when the line runs parallel to the plane or, for a bound line, crosses it
        /// beyond its ends.
        /// </summary>
        public XYZ LinePlaneIntersectionRealNotProjection(Line line)
        {
            if (line == null)
            {
                return null;
            }
            XYZ origin = line.GetEndPoint(0);
            XYZ direction = line.IsBound ? line.GetEndPoint(1) - origin : line.Direction;
            double denominator = direction.DotProduct(Normal);
            if (Math.Abs(denominator) < Tolerance)
            {
                return null;
            }
            double t = (FramePlane.Origin - origin).DotProduct(Normal) / denominator;
            if (line.IsBound && (t < -1e-6 || t > 1 + 1e-6))
            {
                return null;
            }
            return origin + direction * t;
        }

        /// <summary>
        /// The line moved orthogonally onto the plane.
        /// </summary>
        public Line LineProjectationOnPlane(Line line)
        {
            return PushCurveOnPlane(line) as Line;
        }

        /// <summary>
        /// The point where the curve crosses the plane (taken as unbound when asked); null when it
        /// does not.
        /// </summary>
        public XYZ CurvePlaneIntersection(Curve curve, bool asUnbound)
        {
            return MideLia.Geometry.IntersectionUtils.CurvePlaneIntersection(curve, FramePlane, asUnbound);
        }

        private XYZ PushPointAlongZ(XYZ point)
        {
            double t = (FramePlane.Origin - point).DotProduct(Normal) / Normal.Z;
            return point + XYZ.BasisZ * t;
        }

        private XYZ ProjectDirection(XYZ direction)
        {
            if (direction == null)
            {
                return null;
            }
            XYZ inPlane = direction - Normal * direction.DotProduct(Normal);
            return inPlane.GetLength() < Tolerance ? null : inPlane.Normalize();
        }
    }
}

using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Geometry
{
    /// <summary>Projections of points, lines and curves onto planes, curves and lines.</summary>
    public static class ProjectionUtils
    {
        /// <summary>The point moved along the plane's normal onto the plane.</summary>
        public static XYZ PointProjectionOnPlane(this Plane plane, XYZ point)
        {
            if (plane == null || point == null)
                return null;
            var normal = plane.Normal.Normalize();
            var distance = (point - plane.Origin).DotProduct(normal);
            return point - normal * distance;
        }

        /// <summary>
        /// The point of the curve nearest to the given point. An unbound line is treated as
        /// endless, so the foot of the perpendicular is returned.
        /// </summary>
        public static XYZ GetPointProjected(this Curve curve, XYZ point)
        {
            if (curve == null || point == null)
                return null;
            var line = curve as Line;
            if (line != null)
            {
                var origin = line.IsBound ? line.GetEndPoint(0) : line.Origin;
                var direction = line.Direction.Normalize();
                var t = (point - origin).DotProduct(direction);
                if (line.IsBound)
                    t = Math.Max(0, Math.Min(line.Length, t));
                return origin + direction * t;
            }
            var result = curve.Project(point);
            return result?.XYZPoint;
        }

        /// <summary>The line with both ends projected onto the plane; null when it collapses to a point.</summary>
        public static Line LineProjectationOnPlane(this Plane plane, Line line)
        {
            if (plane == null || line == null)
                return null;
            if (!line.IsBound)
            {
                var origin = PointProjectionOnPlane(plane, line.Origin);
                var along = PointProjectionOnPlane(plane, line.Origin + line.Direction) - origin;
                return LineUtils.NewLineUnbound(origin, along);
            }
            return LineUtils.NewLineBound(PointProjectionOnPlane(plane, line.GetEndPoint(0)), PointProjectionOnPlane(plane, line.GetEndPoint(1)));
        }

        /// <summary>
        /// The curve projected onto the plane: lines by their ends, arcs through their start,
        /// middle and end points.
        /// </summary>
        public static Curve CurveProjectionOnPlane(Curve curve, Plane plane)
        {
            if (curve == null || plane == null)
                return null;
            var line = curve as Line;
            if (line != null)
                return LineProjectationOnPlane(plane, line);
            var start = PointProjectionOnPlane(plane, curve.GetEndPoint(0));
            var end = PointProjectionOnPlane(plane, curve.GetEndPoint(1));
            var middle = PointProjectionOnPlane(plane, curve.Evaluate(0.5, true));
            try
            {
                return Arc.Create(start, end, middle);
            }
            catch (global::Autodesk.Revit.Exceptions.ArgumentException)
            {
                // The arc projects edge-on onto the plane: it becomes a straight line.
                return LineUtils.NewLineBound(start, end);
            }
        }

        /// <summary>
        /// The part of the second line covered by the first projected onto it: the overlap of
        /// both along the second line, or null when they do not overlap.
        /// </summary>
        public static Line LineProjectationOnLine(Curve source, Curve target)
        {
            if (source == null || target == null || !source.IsBound || !target.IsBound)
                return null;
            var origin = target.GetEndPoint(0);
            var direction = (target.GetEndPoint(1) - origin).Normalize();
            var targetLength = target.GetEndPoint(1).DistanceTo(origin);
            var a = (source.GetEndPoint(0) - origin).DotProduct(direction);
            var b = (source.GetEndPoint(1) - origin).DotProduct(direction);
            var from = Math.Max(0, Math.Min(a, b));
            var to = Math.Min(targetLength, Math.Max(a, b));
            if (to - from < LineUtils.ShortCurveTolerance)
                return null;
            return Line.CreateBound(origin + direction * from, origin + direction * to);
        }

        /// <summary>The curve projected onto the plane (see CurveProjectionOnPlane).</summary>
        public static Curve Project(this Plane plane, Curve curve)
        {
            return CurveProjectionOnPlane(curve, plane);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Geometry
{
    /// <summary>
    /// Creation and editing of lines: bound and unbound lines, lengthening, moving, joining and
    /// trimming a line end to a plane.
    /// </summary>
    public static class LineUtils
    {
        /// <summary>Points closer than this are the same point.</summary>
        public const double Tolerance = 1e-9;

        /// <summary>Shortest line the host accepts (its short curve tolerance, in feet).</summary>
        public const double ShortCurveTolerance = 0.00256026455729167;

        /// <summary>
        /// Two lines are equal when their end points coincide in the same order: start with start
        /// and end with end. A reversed line is a different line, which keeps this in step with
        /// LineComparer's hash of end point 0 followed by end point 1.
        /// </summary>
        public static bool AreLinesEqual(Line first, Line second)
        {
            return AreLinesEqual(first, second, Tolerance);
        }

        public static bool AreLinesEqual(Line first, Line second, double tolerance)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first == null || second == null)
                return false;
            if (first.IsBound != second.IsBound)
                return false;
            if (!first.IsBound)
            {
                // Unbound lines have no end points: equal when they run along the same line.
                return first.Direction.IsAlmostEqualTo(second.Direction, tolerance)
                       && DistanceToLine(second.Origin, first.Origin, first.Direction) <= tolerance;
            }

            return first.GetEndPoint(0).DistanceTo(second.GetEndPoint(0)) <= tolerance
                   && first.GetEndPoint(1).DistanceTo(second.GetEndPoint(1)) <= tolerance;
        }

        /// <summary>
        /// A bound line from start to end, or null when the points are closer than the shortest
        /// line the host can make.
        /// </summary>
        public static Line NewLineBound(XYZ start, XYZ end)
        {
            if (start == null || end == null)
                return null;
            if (start.DistanceTo(end) < ShortCurveTolerance)
                return null;
            return Line.CreateBound(start, end);
        }

        /// <summary>
        /// A bound line from this point to the other, laid flat in plan (both points at Z = 0);
        /// with skipZ the flattening is skipped and the points are used as they are. Null when
        /// the points are too close.
        /// </summary>
        public static Line NewLine(this XYZ start, XYZ end, bool skipZ = false)
        {
            if (start == null || end == null)
                return null;
            if (skipZ)
                return NewLineBound(start, end);
            return NewLineBound(new XYZ(start.X, start.Y, 0), new XYZ(end.X, end.Y, 0));
        }

        /// <summary>An unbound line through origin along direction.</summary>
        public static Line NewLineUnbound(XYZ origin, XYZ direction)
        {
            if (origin == null || direction == null || direction.IsZeroLength())
                return null;
            return Line.CreateUnbound(origin, direction.Normalize());
        }

        /// <summary>The unbound line through the given line's start, along its direction.</summary>
        public static Line MakeLineUnbound(this Line line)
        {
            if (line == null)
                return null;
            if (!line.IsBound)
                return line;
            return NewLineUnbound(line.GetEndPoint(0), line.Direction);
        }

        /// <summary>
        /// Moves the start back by startDelta and the end on by endDelta along the line;
        /// negative values shorten that end. Null when the ends would cross or meet.
        /// </summary>
        public static Line LengthenLine(this Line line, double startDelta, double endDelta)
        {
            if (line == null)
                return null;
            var start = line.GetEndPoint(0);
            var end = line.GetEndPoint(1);
            var direction = (end - start).Normalize();
            var newStart = start - direction * startDelta;
            var newEnd = end + direction * endDelta;
            if ((newEnd - newStart).DotProduct(direction) < ShortCurveTolerance)
                return null;
            return NewLineBound(newStart, newEnd);
        }

        /// <summary>The same line moved by the given vector.</summary>
        public static Line MoveLine(this Line line, XYZ vector)
        {
            if (line == null)
                return null;
            if (!line.IsBound)
                return NewLineUnbound(line.Origin + vector, line.Direction);
            return NewLineBound(line.GetEndPoint(0) + vector, line.GetEndPoint(1) + vector);
        }

        /// <summary>True when the two lines run at right angles to each other.</summary>
        public static bool IsLinesPerpendicular(Curve first, Curve second)
        {
            var firstLine = first as Line;
            var secondLine = second as Line;
            if (firstLine == null || secondLine == null)
                return false;
            return Math.Abs(firstLine.Direction.Normalize().DotProduct(secondLine.Direction.Normalize())) < 1e-6;
        }

        /// <summary>
        /// One line spanning two parallel lines: from the first line's start to the second
        /// line's end, with the second line's end pushed onto the first line's position along
        /// the normal so the result stays in the first line's place.
        /// </summary>
        public static Line JoinLines(Line first, Line second, XYZ normal)
        {
            if (first == null)
                return second;
            if (second == null)
                return first;
            var start = first.GetEndPoint(0);
            var end = second.GetEndPoint(1);
            if (normal != null && !normal.IsZeroLength())
            {
                var n = normal.Normalize();
                end = end - n * (end - start).DotProduct(n);
            }
            // Keep the direction of the first line: the end of the join is the point farthest
            // along it.
            var candidates = new List<XYZ>
            {
                first.GetEndPoint(0), first.GetEndPoint(1), second.GetEndPoint(0), second.GetEndPoint(1)
            };
            var direction = first.Direction;
            var ordered = candidates.OrderBy(p => (p - start).DotProduct(direction)).ToList();
            var lineStart = ordered.First();
            var lineEnd = ordered.Last();
            if (normal != null && !normal.IsZeroLength())
            {
                var n = normal.Normalize();
                lineStart = lineStart - n * (lineStart - start).DotProduct(n);
                lineEnd = lineEnd - n * (lineEnd - start).DotProduct(n);
            }
            return NewLineBound(lineStart, lineEnd);
        }

        /// <summary>
        /// A line of the shortest length the host accepts, from start along direction.
        /// The document is not needed for the length and may be null.
        /// </summary>
        public static Line GetLineOfMinimalLength(Document doc, XYZ start, XYZ direction)
        {
            if (start == null || direction == null || direction.IsZeroLength())
                return null;
            return Line.CreateBound(start, start + direction.Normalize() * ShortCurveTolerance * 1.01);
        }

        /// <summary>
        /// Moves the end of the line nearer to clickedPoint to point. pointIndex tells the end
        /// that moved (0 start, 1 end). Null when the new line would be too short.
        /// </summary>
        public static Line ExtendLineToPoint(Line line, XYZ point, XYZ clickedPoint, out int pointIndex)
        {
            pointIndex = -1;
            if (line == null || point == null)
                return null;
            var start = line.GetEndPoint(0);
            var end = line.GetEndPoint(1);
            var reference = clickedPoint ?? point;
            pointIndex = reference.DistanceTo(start) <= reference.DistanceTo(end) ? 0 : 1;
            return pointIndex == 0 ? NewLineBound(point, end) : NewLineBound(start, point);
        }

        /// <summary>
        /// Trims or extends one end of the line (endIndex 0 start, 1 end) to where the unbound
        /// line meets the plane. When the line is parallel to the plane or the result would be
        /// too short, the line comes back unchanged, or null with nullWhenNotPossible.
        /// </summary>
        public static Line TrimExtendLineEndPointToPlane(Line line, Plane plane, int endIndex, bool nullWhenNotPossible)
        {
            if (line == null || plane == null)
                return nullWhenNotPossible ? null : line;
            var origin = line.GetEndPoint(0);
            var direction = line.Direction;
            var denominator = plane.Normal.DotProduct(direction);
            if (Math.Abs(denominator) < Tolerance)
                return nullWhenNotPossible ? null : line;
            var t = plane.Normal.DotProduct(plane.Origin - origin) / denominator;
            var intersection = origin + direction * t;
            var newLine = endIndex == 0
                ? NewLineBound(intersection, line.GetEndPoint(1))
                : NewLineBound(line.GetEndPoint(0), intersection);
            if (newLine == null)
                return nullWhenNotPossible ? null : line;
            return newLine;
        }

        private static double DistanceToLine(XYZ point, XYZ origin, XYZ direction)
        {
            var d = direction.Normalize();
            var v = point - origin;
            return (v - d * v.DotProduct(d)).GetLength();
        }
    }
}

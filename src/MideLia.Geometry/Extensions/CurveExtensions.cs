using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Geometry.Extensions
{
    /// <summary>Chaining and reversing lists of curves, and moving a line.</summary>
    public static class CurveExtensions
    {
        /// <summary>Distance under which two end points count as joined.</summary>
        public const double JoinTolerance = 0.0005;

        /// <summary>
        /// Walks from the first curve through the curves that join end to start, turning each
        /// one so it starts where the previous one ends. The walk stops where no unused curve
        /// touches the current end; so when the curves do not form one chain from the first
        /// curve, fewer curves come back than were given.
        /// </summary>
        public static List<Curve> FindContourLoopAndMakeCurvesDirectionalByStartPoints(this Curve first, List<Curve> curves)
        {
            var result = new List<Curve>();
            if (first == null || curves == null)
                return result;
            var remaining = curves.Where(c => c != null && !ReferenceEquals(c, first)).ToList();
            var current = first;
            // The first curve is turned when only its start touches the rest, so the walk can go on.
            if (!remaining.Any(c => Touches(c, current.GetEndPoint(1))) && remaining.Any(c => Touches(c, current.GetEndPoint(0))))
                current = current.CreateReversed();
            result.Add(current);
            while (remaining.Count > 0)
            {
                var end = current.GetEndPoint(1);
                var next = remaining.FirstOrDefault(c => c.GetEndPoint(0).DistanceTo(end) <= JoinTolerance)
                           ?? remaining.FirstOrDefault(c => c.GetEndPoint(1).DistanceTo(end) <= JoinTolerance);
                if (next == null)
                    break;
                remaining.Remove(next);
                current = next.GetEndPoint(0).DistanceTo(end) <= JoinTolerance ? next : next.CreateReversed();
                result.Add(current);
            }
            return result;
        }

        /// <summary>The curves in the opposite order, each running the other way.</summary>
        public static List<Curve> RevereseCurves(this List<Curve> curves)
        {
            if (curves == null)
                return new List<Curve>();
            var result = curves.Select(c => c.CreateReversed()).ToList();
            result.Reverse();
            return result;
        }

        private static bool Touches(Curve curve, XYZ point)
        {
            return curve.GetEndPoint(0).DistanceTo(point) <= JoinTolerance || curve.GetEndPoint(1).DistanceTo(point) <= JoinTolerance;
        }

        /// <summary>
        /// The line moved sideways, without turning, so that it runs through point; its ends keep
        /// their places along its direction. Dimension lines are placed this way.
        /// </summary>
        public static Line MoveTo(this Line line, XYZ point)
        {
            XYZ offset = point - line.GetEndPoint(0);
            XYZ sideways = offset - line.Direction * offset.DotProduct(line.Direction);
            return (Line)line.CreateTransformed(Transform.CreateTranslation(sideways));
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
    /// <summary>
    /// Fits the ends of trimmers to the horizontal members of the opening they stop at: a trimmer
    /// whose top ends at a header member gets that member as its end element, one whose bottom
    /// ends on a sill member gets that member as its start element, each with the member's width
    /// as flange.
    /// </summary>
    public static class TrimmerStartEndDataSetter
    {
        private const double Tolerance = 0.003;

        /// <summary>
        /// Fits every trimmer of the manager (all its layers) to the header and sill members of the
        /// segment above and below it. <paramref name="normal"/> is the frame's normal: the ends
        /// are compared in the frame plane.
        /// </summary>
        public static void SetForTrimmerManager(SingleTrimmerStudManager trimmerManager, SharedSegmentAndHeader header,
            SharedSegmentAndSill sill, Document doc, XYZ normal)
        {
            if (trimmerManager == null || doc == null)
            {
                return;
            }

            List<FamilyInstance> headers = GetBeams(() => header?.Header?.GetAllBeams(doc, false));
            List<FamilyInstance> sills = GetBeams(() => sill?.Sill?.GetAllBeams(doc, false));
            if (!headers.Any() && !sills.Any())
            {
                return;
            }

            foreach (FamilyInstance trimmer in trimmerManager.GetAllBeams(doc).Where(x => x != null))
            {
                Curve curve = trimmer.GetLocationCurveCurve();
                if (curve == null)
                {
                    continue;
                }
                XYZ start = curve.GetEndPoint(0);
                XYZ end = curve.GetEndPoint(1);

                FamilyInstance top = FindMemberAtEnd(headers, end, normal);
                if (top != null)
                {
                    trimmer.SetEndData(top, connectEnds: true);
                    StartEndDataSetter.CopyParameters(trimmer, top, false);
                }

                FamilyInstance bottom = FindMemberAtEnd(sills, start, normal);
                if (bottom != null)
                {
                    trimmer.SetStartData(bottom, connectEnds: true);
                    StartEndDataSetter.CopyParameters(trimmer, bottom, true);
                }
            }
        }

        private static List<FamilyInstance> GetBeams(System.Func<List<FamilyInstance>> get)
        {
            try
            {
                return (get() ?? new List<FamilyInstance>()).Where(x => x != null).ToList();
            }
            catch
            {
                return new List<FamilyInstance>();
            }
        }

        /// <summary>
        /// The horizontal member the trimmer's end point touches: the point lies over the member's
        /// span, and its distance to the member's line in the frame plane (across the member) is
        /// at most half the member's width. Of several, the nearest one.
        /// </summary>
        private static FamilyInstance FindMemberAtEnd(IEnumerable<FamilyInstance> members, XYZ point, XYZ normal)
        {
            FamilyInstance best = null;
            double bestDistance = double.MaxValue;
            foreach (FamilyInstance member in members)
            {
                Line line = member.GetLocationCurveCurve() as Line;
                if (line == null)
                {
                    continue;
                }
                XYZ direction = line.Direction;
                XYZ toPoint = point - line.GetEndPoint(0);
                double along = toPoint.DotProduct(direction);
                if (along < -Tolerance || along > line.Length + Tolerance)
                {
                    continue;
                }
                XYZ across = toPoint - direction * along;
                if (normal != null)
                {
                    across = across - normal * across.DotProduct(normal);
                }
                double distance = across.GetLength();
                if (distance <= member.GetB() / 2 + Tolerance && distance < bestDistance)
                {
                    bestDistance = distance;
                    best = member;
                }
            }
            return best;
        }
    }
}

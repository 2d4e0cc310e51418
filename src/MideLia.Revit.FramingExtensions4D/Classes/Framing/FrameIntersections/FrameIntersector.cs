/*
 * Collects a frame's vertical members and its horizontal ones (plates, noggings, and each
 * opening's headers and sills). For each vertical member, it finds a horizontal member whose
 * bounding box holds the member's start or end point, and passes that member, or null, to
 * SetStartData and SetEndData. Duplicates by element id are dropped on both sides, and members
 * with no box or no location curve are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections
{
    /// <summary>
    /// Finds where the vertical members of a frame meet the horizontal ones and fits their ends to
    /// them: each member's start (end) takes the slope of the horizontal member its start (end)
    /// point lies in, or is cut square when it meets none.
    /// </summary>
    public class FrameIntersector
    {
        /// <summary>
        /// Slack added to every side of a box, in model units, so a point lying exactly on a box
        /// face still counts as inside.
        /// </summary>
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public FrameIntersector(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Refits the ends of the studs, and with needToUpdateOpenings also those of the openings'
        /// vertical members (kings, trimmers, cripples).
        /// </summary>
        public void RecalculateStartEndData(bool needToUpdateOpenings)
        {
            var verticals = new List<FamilyInstance>(_frame.GetVerticalBeams(_doc));
            var horizontals = new List<FamilyInstance>();
            horizontals.AddRange(_frame.GetAllTopBottomPlateBeams(_doc));
            horizontals.AddRange(_frame.GetHorizontalNoggingBeams(_doc));
            // Headers and sills are collected whatever the flag says, so a refit of the studs
            // alone still fits them to opening headers and sills.
            foreach (FrameOpening opening in _frame.FrameOpenings ?? new List<FrameOpening>())
            {
                horizontals.AddRange(opening.GetHeaderBeams(_doc));
                horizontals.AddRange(opening.GetSillBeams(_doc));
                if (needToUpdateOpenings)
                {
                    verticals.AddRange(opening.GetKingBeams(_doc));
                    verticals.AddRange(opening.GetTrimerBeams(_doc));
                    verticals.AddRange(opening.GetTopTrimerBeams(_doc));
                    verticals.AddRange(opening.GetBottomTrimerBeams(_doc));
                    verticals.AddRange(opening.GetTopCrippleBeams(_doc));
                    verticals.AddRange(opening.GetBottomCrippleBeams(_doc));
                }
            }
            // Keeps the first instance per element id and drops beams without a bounding box; this
            // list is built once and scanned for every vertical member.
            var boxes = horizontals.Where(x => x != null)
                .GroupBy(x => x.Id.IntegerValue).Select(x => x.First())
                .Select(x => new { Beam = x, Box = x.get_BoundingBox(null) })
                .Where(x => x.Box != null)
                .ToList();

            foreach (FamilyInstance beam in verticals.Where(x => x != null).GroupBy(x => x.Id.IntegerValue).Select(x => x.First()))
            {
                Curve curve = beam.GetLocationCurveCurve();
                if (curve == null)
                {
                    continue;
                }
                XYZ start = curve.GetEndPoint(0);
                XYZ end = curve.GetEndPoint(1);
                // The first matching box in list order wins (plates, then noggings, then headers
                // and sills), and a beam's own box is never its match; no match passes null.
                beam.SetStartData(boxes.FirstOrDefault(x => x.Beam.Id != beam.Id && Contains(x.Box, start))?.Beam);
                beam.SetEndData(boxes.FirstOrDefault(x => x.Beam.Id != beam.Id && Contains(x.Box, end))?.Beam);
            }
        }

        private static bool Contains(BoundingBoxXYZ box, XYZ point)
        {
            // Min and Max are in the box's own coordinates, so the point is mapped into them
            // first; comparing world coordinates would misjudge a rotated box.
            XYZ local = box.Transform.Inverse.OfPoint(point);
            return local.X >= box.Min.X - Tolerance && local.X <= box.Max.X + Tolerance
                   && local.Y >= box.Min.Y - Tolerance && local.Y <= box.Max.Y + Tolerance
                   && local.Z >= box.Min.Z - Tolerance && local.Z <= box.Max.Z + Tolerance;
        }
    }
}

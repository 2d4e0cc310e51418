/*
 * Shortens the top cripples of the given openings so that each ends at the bottom face of the
 * lowest horizontal nogging its line crosses. Each nogging is reduced to its span across the wall
 * and its bottom height, both measured along the datum plane's left-to-right and bottom-to-top
 * axes. Each cripple is oriented bottom-up, checked against those spans, and gets a new location
 * line from its lower end. When the frame has no noggings, nothing changes.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Where a horizontal nogging runs over an opening below the top plate, the top cripples of
    /// the opening stop under the nogging (they carry it) instead of running on to the plate.
    /// </summary>
    public class OpeningUpdaterSupportNoggingsOnTop
    {
        /// <summary>
        /// The margin makes the tests strict: a cripple exactly at a nogging's end, or a nogging
        /// bottom that meets the cripple's end, does not count as a crossing.
        /// </summary>
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private readonly WallFramingManager _frameManager;

        public OpeningUpdaterSupportNoggingsOnTop(TotalFrame frame, FramingHost frameHost, WallFramingManager frameManager)
        {
            _frame = frame;
            _frameHost = frameHost;
            _frameManager = frameManager;
        }

        /// <summary>
        /// Each top cripple of the openings whose line crosses a nogging ends at the bottom face
        /// of the lowest nogging it crosses.
        /// </summary>
        public void UpdateTopCripplesIfHasSupportNoggingsAbove(List<FrameOpening> openings)
        {
            Document doc = _frameHost.Document;
            XYZ leftToRight = _frameManager.DatumPlane.LeftToRight.Normalize();
            XYZ up = _frameManager.DatumPlane.BottomToTop.Normalize();
            // Bounding boxes that come back null are skipped. The eight corners are projected so
            // that the span and bottom follow the wall's axes rather than the world axes.
            var noggings = _frame.GetHorizontalNoggingBeams(doc)
                .Select(x => x?.get_BoundingBox(null))
                .Where(x => x != null)
                .Select(x => Corners(x))
                .Select(x => new
                {
                    From = x.Min(p => p.DotProduct(leftToRight)),
                    To = x.Max(p => p.DotProduct(leftToRight)),
                    Bottom = x.Min(p => p.DotProduct(up))
                })
                .ToList();
            if (noggings.Count == 0)
            {
                return;
            }
            foreach (var cripple in (openings ?? new List<FrameOpening>()).Where(x => x != null).SelectMany(x => x.GetTopCrippleBeams(doc)))
            {
                Curve curve = cripple.GetLocationCurveCurve();
                if (curve == null)
                {
                    continue;
                }
                XYZ start = curve.GetEndPoint(0);
                XYZ end = curve.GetEndPoint(1);
                // Ordering the ends bottom-up makes bottom and top below a true range and keeps
                // the lower end fixed when the line is rebuilt.
                if (start.DotProduct(up) > end.DotProduct(up))
                {
                    (start, end) = (end, start);
                }
                // Only the lower end's position across the wall is tested, which for a vertical
                // cripple is the same at both ends.
                double u = start.DotProduct(leftToRight);
                double bottom = start.DotProduct(up);
                double top = end.DotProduct(up);
                // For a cripple from height 0 to 10 under nogging bottoms at 6 and 8, both match
                // and 6 is chosen.
                var support = noggings
                    .Where(x => u > x.From + Tolerance && u < x.To - Tolerance && x.Bottom > bottom + Tolerance && x.Bottom < top - Tolerance)
                    .OrderBy(x => x.Bottom)
                    .FirstOrDefault();
                if (support == null)
                {
                    continue;
                }
                // The height gap is divided by the direction's upward component to get the length
                // along the cripple. For a vertical cripple from 0 with support at 6, the new end
                // is 6 above the start.
                XYZ newEnd = start + (end - start).Normalize() * ((support.Bottom - bottom) / (end - start).Normalize().DotProduct(up));
                cripple.AssignLocationCurve(Line.CreateBound(start, newEnd), null, null, false);
            }
        }

        /// <summary>
        /// Returns all eight corners, mapped into model coordinates through the box transform.
        /// </summary>
        private static List<XYZ> Corners(BoundingBoxXYZ box)
        {
            var result = new List<XYZ>();
            foreach (double x in new[] { box.Min.X, box.Max.X })
            foreach (double y in new[] { box.Min.Y, box.Max.Y })
            foreach (double z in new[] { box.Min.Z, box.Max.Z })
            {
                result.Add(box.Transform.OfPoint(new XYZ(x, y, z)));
            }
            return result;
        }
    }
}

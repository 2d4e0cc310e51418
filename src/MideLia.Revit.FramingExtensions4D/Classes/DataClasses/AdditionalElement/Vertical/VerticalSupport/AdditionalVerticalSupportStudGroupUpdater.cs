/*
 * Support studs are updated in two passes over the frame's VerticalSupportStuds list. The first
 * pass removes every group whose lowest-numbered stud has DeleteGroup set, deleting its beams. The
 * second pass collects the frame's straight horizontal members once. For each remaining stud it
 * finds the nearest member below and above its middle, builds the line between their faces and
 * places the beam through AdditionalStudUpdater's shared placement and opening checks.
 * StartSegment and EndSegment are rewritten on every stud during each run.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport
{
    /// <summary>
    /// Updates the support studs added to a frame by the user: a support stud stands on the
    /// horizontal member found under its place and reaches up to the one found over it (the
    /// members are found again on each update). Groups marked for deletion are removed; a stud
    /// with no member under or over it, standing in an opening or running into an opening's
    /// elements loses its beam.
    /// </summary>
    public class AdditionalVerticalSupportStudGroupUpdater
    {
        /// <summary>
        /// Slack for the spanning test and for rejecting a stud line of zero or negative length.
        /// </summary>
        private const double Tolerance = 1e-6;

        private readonly FramingUpdater _updater;

        public AdditionalVerticalSupportStudGroupUpdater(FramingUpdater updater)
        {
            _updater = updater;
        }

        public void UpdateSupportStuds(List<OrientedXYZBox> openingBoxes, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            WallFramingManager frameManager = _updater._frameManager;
            TotalFrame frame = frameManager.Frame;
            Document doc = frameManager.FrameHost.Document;
            var supports = frame.AdditionalElementsManager?.VerticalSupportStuds;
            if (supports == null)
            {
                return;
            }
            // ToList materializes the groups first, because supports is modified inside the loop.
            // Studs with a null GroupUid form one group together.
            foreach (var group in supports.Where(x => x != null).GroupBy(x => x.GroupUid).ToList())
            {
                // OrderBy is stable, so among studs with equal NumberInGroup the one earliest in
                // the list is the main stud.
                var main = group.OrderBy(x => x.NumberInGroup).First();
                if (main.DeleteGroup)
                {
                    group.ToList().ForEach(x =>
                    {
                        x.CreatedSegment?.RemoveAllBeams(doc);
                        supports.Remove(x);
                    });
                }
            }

            // The axes are normalized so that dot products give plain distances along the frame
            // and upward.
            XYZ leftToRight = frameManager.DatumPlane.LeftToRight.Normalize();
            XYZ up = frameManager.DatumPlane.BottomToTop.Normalize();
            // Collected once, before any stud in this pass is placed.
            var horizontals = GetHorizontalMembers(frame, doc);
            foreach (var stud in supports.Where(x => x?.CreatedSegment?.ProfileCurve != null).ToList())
            {
                Curve curve = stud.CreatedSegment.ProfileCurve.GetCurve();
                XYZ middle = curve.Evaluate(0.5, true);
                double u = middle.DotProduct(leftToRight);
                double v = middle.DotProduct(up);
                // For example, a stud whose middle is at u=5, v=4, with members spanning u=5 at
                // heights 0, 3, 8 and 10, gets StartSegment at 3 and EndSegment at 8. A member
                // exactly at height v is taken as neither.
                var spanning = horizontals.Where(x => Spans(x.SegmentLine, u, leftToRight)).ToList();
                stud.StartSegment = spanning.Where(x => HeightAt(x.SegmentLine, u, leftToRight, up) < v)
                    .OrderByDescending(x => HeightAt(x.SegmentLine, u, leftToRight, up)).FirstOrDefault();
                stud.EndSegment = spanning.Where(x => HeightAt(x.SegmentLine, u, leftToRight, up) > v)
                    .OrderBy(x => HeightAt(x.SegmentLine, u, leftToRight, up)).FirstOrDefault();
                // A missing member under or over the stud gives a null line, which removes the
                // stud's beams without deleting the stud entry.
                Line insertLine = GetInsertLine(doc, stud, middle, u, leftToRight, up);
                if (insertLine == null || AdditionalStudUpdater.IsInOpening(frameManager, insertLine, openingBoxes))
                {
                    stud.CreatedSegment.RemoveAllBeams(doc);
                    continue;
                }
                // The segment's own symbol is used first; the frame's vertical stud symbol is the
                // fallback.
                FamilySymbol symbol = stud.CreatedSegment.ProfileCurve.FramingBeamsMngr?.GetDefaultSymbol(doc)
                                      ?? frameManager.FramingSymbols.VerticalStudSymbol.Symbol;
                // When the existing beam is locked, PlaceStud returns it unmoved. The
                // opening-elements check below still applies to it.
                var beam = AdditionalStudUpdater.PlaceStud(frameManager, stud.CreatedSegment, insertLine, symbol);
                if (AdditionalStudUpdater.IsInOpeningElements(beam, openingBoxesFromElements))
                {
                    stud.CreatedSegment.RemoveAllBeams(doc);
                }
            }
        }

        /// <summary>
        /// From the top face of the member under the stud to the bottom face of the member over it,
        /// at the stud's place; null when a member is missing.
        /// </summary>
        private static Line GetInsertLine(Document doc, AdditionalVerticalAdditionalStudCreateData stud, XYZ middle, double u, XYZ leftToRight, XYZ up)
        {
            if (stud.StartSegment == null || stud.EndSegment == null)
            {
                return null;
            }
            // The stud starts at the top face (Item2) of the lower member and ends at the bottom
            // face (Item1) of the upper member. A member without a bounding box falls back to its
            // centerline height at u.
            double bottom = Faces(doc, stud.StartSegment, up)?.Item2 ?? HeightAt(stud.StartSegment.SegmentLine, u, leftToRight, up);
            double top = Faces(doc, stud.EndSegment, up)?.Item1 ?? HeightAt(stud.EndSegment.SegmentLine, u, leftToRight, up);
            // Overlapping members, or faces that touch, leave no room for a stud.
            if (top - bottom < Tolerance)
            {
                return null;
            }
            double v = middle.DotProduct(up);
            // The stud's position across the frame is kept, and only the height changes. For
            // example, with v=4, bottom=3.1 and top=7.9, the line runs from middle−0.9·up to
            // middle+3.9·up.
            return Line.CreateBound(middle + up * (bottom - v), middle + up * (top - v));
        }

        /// <summary>The lowest and highest height of the member's box.</summary>
        private static System.Tuple<double, double> Faces(Document doc, LineBeamAndSegmentUID member, XYZ up)
        {
            var box = (doc.GetElement(member.SegmentBeamUID ?? string.Empty))?.get_BoundingBox(null);
            if (box == null)
            {
                return null;
            }
            // Only four of the box's eight corners are projected: Min, Max and the two with Z
            // swapped. Each is mapped through box.Transform before measuring along up.
            var heights = new[] { box.Min, box.Max, new XYZ(box.Min.X, box.Min.Y, box.Max.Z), new XYZ(box.Max.X, box.Max.Y, box.Min.Z) }
                .Select(x => box.Transform.OfPoint(x).DotProduct(up)).ToList();
            return new System.Tuple<double, double>(heights.Min(), heights.Max());
        }

        /// <summary>
        /// The horizontal members of the frame a support stud can stand on or reach up to: plates,
        /// noggings, added horizontal elements, headers and sills.
        /// </summary>
        private static List<LineBeamAndSegmentUID> GetHorizontalMembers(TotalFrame frame, Document doc)
        {
            var beams = new List<FamilyInstance>();
            beams.AddRange(frame.GetAllTopBottomPlateBeams(doc));
            beams.AddRange(frame.GetHorizontalNoggingBeams(doc));
            beams.AddRange(frame.GetAdditionalHorizontalBeams(doc, frame));
            foreach (var opening in frame.FrameOpenings ?? new List<Opening.FrameOpening>())
            {
                beams.AddRange(opening.GetHeaderBeams(doc));
                beams.AddRange(opening.GetSillBeams(doc));
            }
            // Members whose location is not a straight line are dropped, so they are never chosen
            // as start or end.
            return beams.Where(x => x?.Location is LocationCurve location && location.Curve is Line)
                .Select(x => new LineBeamAndSegmentUID((Line)((LocationCurve)x.Location).Curve, x.UniqueId, x))
                .ToList();
        }

        private static bool Spans(Line line, double u, XYZ leftToRight)
        {
            double a = line.GetEndPoint(0).DotProduct(leftToRight);
            double b = line.GetEndPoint(1).DotProduct(leftToRight);
            return u >= System.Math.Min(a, b) - Tolerance && u <= System.Math.Max(a, b) + Tolerance;
        }

        private static double HeightAt(Line line, double u, XYZ leftToRight, XYZ up)
        {
            XYZ a = line.GetEndPoint(0);
            XYZ b = line.GetEndPoint(1);
            double ua = a.DotProduct(leftToRight);
            double ub = b.DotProduct(leftToRight);
            // For a member with no extent along the frame, the higher of its two end heights is
            // used.
            if (System.Math.Abs(ub - ua) < Tolerance)
            {
                return System.Math.Max(a.DotProduct(up), b.DotProduct(up));
            }
            // Linear interpolation along the member. For example, ends at (u=0, height 2) and
            // (u=10, height 6) with u=5 give t=0.5 and a height of 4. Spans has already limited u
            // to the member's range, so no extrapolation occurs.
            double t = (u - ua) / (ub - ua);
            return a.DotProduct(up) + t * (b.DotProduct(up) - a.DotProduct(up));
        }
    }
}

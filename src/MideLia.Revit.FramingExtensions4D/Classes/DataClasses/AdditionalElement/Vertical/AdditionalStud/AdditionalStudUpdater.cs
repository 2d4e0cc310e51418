using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud
{
    /// <summary>
    /// Updates the studs added to a frame by the user: the groups marked for deletion are
    /// removed, every other added stud is fitted again between the plates at its place (a stud
    /// standing in an opening or running into an opening's elements loses its member).
    /// </summary>
    public class AdditionalStudUpdater
    {
        private const double Tolerance = 1e-6;

        private readonly Document _doc;

        public AdditionalStudUpdater(Document doc)
        {
            _doc = doc;
        }

        public void UpdateVerticalAdditionalElements(FramingUpdater updater, TotalFrame frame, WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            var manager = frame.AdditionalElementsManager;
            if (manager?.Vertical == null)
            {
                return;
            }
            foreach (var group in manager.Vertical.Where(x => x != null).GroupBy(x => x.GroupUid).ToList())
            {
                DeleteAdditionalVerticalGroupIfDeleteNeeded(frame, group, _doc);
            }
            foreach (var stud in manager.Vertical.Where(x => x?.CreatedSegment?.ProfileCurve != null).ToList())
            {
                Line insertLine = GetInsertLine(frameManager, stud.CreatedSegment);
                if (insertLine == null || IsInOpening(frameManager, insertLine, openingBoxes))
                {
                    stud.CreatedSegment.RemoveAllBeams(_doc);
                    continue;
                }
                FamilySymbol symbol = stud.CreatedSegment.ProfileCurve.FramingBeamsMngr?.GetDefaultSymbol(_doc)
                                      ?? frameManager.FramingSymbols.VerticalStudSymbol.Symbol;
                var beam = PlaceStud(frameManager, stud.CreatedSegment, insertLine, symbol);
                if (IsInOpeningElements(beam, openingBoxesFromElements))
                {
                    stud.CreatedSegment.RemoveAllBeams(_doc);
                }
            }
        }

        /// <summary>
        /// True when the member runs into the elements of an opening (a door or window body).
        /// </summary>
        internal static bool IsInOpeningElements(FamilyInstance beam, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            return beam != null && (openingBoxesFromElements ?? new List<OrientedBoundingBoxFromElements>())
                .Any(x => x != null && !x.IsEmpty && x.IsIntersecting(beam, false));
        }

        /// <summary>
        /// When the main element of the group (its first stud) is marked for deletion, the beams
        /// of all studs of the group are deleted and the studs leave the frame.
        /// </summary>
        public static void DeleteAdditionalVerticalGroupIfDeleteNeeded(TotalFrame frame, IGrouping<string, AdditionalVerticalCreateData> group, Document doc)
        {
            var first = group?.FirstOrDefault(x => x != null);
            if (first == null)
            {
                return;
            }
            var main = AdditionalElementManager.GetMainGroupElementAdditionalStud(frame, first);
            if (main == null || !main.DeleteGroup)
            {
                return;
            }
            foreach (var stud in group.Where(x => x != null).ToList())
            {
                stud.CreatedSegment?.RemoveAllBeams(doc);
                frame.AdditionalElementsManager?.Vertical?.Remove(stud);
            }
        }

        /// <summary>
        /// The segment's line fitted between the top and bottom plate segments it joins to; a
        /// segment not joined (or joined to segments gone since) is joined to the plate segments
        /// running over and under its place.
        /// </summary>
        internal static Line GetInsertLine(WallFramingManager frameManager, VerticalFrameSegment segment)
        {
            TotalFrame frame = frameManager.Frame;
            Document doc = frameManager.FrameHost.Document;
            XYZ leftToRight = frameManager.DatumPlane.LeftToRight.Normalize();
            double place = segment.ProfileCurve.GetCurve().Evaluate(0.5, true).DotProduct(leftToRight);
            if (segment.FindJoinsToTopSegment(uid => frame.SearchTopProfileSegment(uid)) == null)
            {
                segment.TopUID = FindSpanning(frame.GetTopPlateSegments(), place, leftToRight)?.UID;
            }
            if (segment.FindJoinsToBottomSegment(uid => frame.SearchBottomProfileSegment(uid)) == null)
            {
                segment.BottomUID = FindSpanning(frame.GetBottomPlateSegments(), place, leftToRight)?.UID;
            }
            return segment.GetInsertCurve(frameManager.DatumPlane, doc, frame,
                uid => frame.SearchTopProfileSegment(uid), uid => frame.SearchBottomProfileSegment(uid), findIntersections: true);
        }

        private static ProfileSegment FindSpanning(List<ProfileSegment> segments, double place, XYZ leftToRight)
        {
            return segments?.FirstOrDefault(x =>
            {
                Curve curve = x?.ProfileCurve?.GetCurve();
                if (curve == null)
                {
                    return false;
                }
                double a = curve.GetEndPoint(0).DotProduct(leftToRight);
                double b = curve.GetEndPoint(1).DotProduct(leftToRight);
                return place >= System.Math.Min(a, b) - Tolerance && place <= System.Math.Max(a, b) + Tolerance;
            });
        }

        /// <summary>
        /// True when the middle of the line lies inside one of the opening boxes (within its span
        /// along the frame and its height).
        /// </summary>
        internal static bool IsInOpening(WallFramingManager frameManager, Line line, List<OrientedXYZBox> openingBoxes)
        {
            XYZ leftToRight = frameManager.DatumPlane.LeftToRight.Normalize();
            XYZ up = frameManager.DatumPlane.BottomToTop.Normalize();
            XYZ middle = line.Evaluate(0.5, true);
            return (openingBoxes ?? new List<OrientedXYZBox>()).Where(x => x != null).Any(box =>
            {
                var corners = box.GetCorners();
                double u = middle.DotProduct(leftToRight);
                double v = middle.DotProduct(up);
                return u > corners.Min(x => x.DotProduct(leftToRight)) + Tolerance
                       && u < corners.Max(x => x.DotProduct(leftToRight)) - Tolerance
                       && v > corners.Min(x => x.DotProduct(up)) + Tolerance
                       && v < corners.Max(x => x.DotProduct(up)) - Tolerance;
            });
        }

        /// <summary>
        /// Moves the segment's first member onto the insert line (an unlocked one), or creates it
        /// of the symbol when there is none, with the frame's common parameters.
        /// </summary>
        internal static FamilyInstance PlaceStud(WallFramingManager frameManager, VerticalFrameSegment segment, Line insertLine, FamilySymbol symbol)
        {
            TotalFrame frame = frameManager.Frame;
            Document doc = frameManager.FrameHost.Document;
            bool disallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            var beam = segment.ProfileCurve.PlaceFirstBeam(frame, doc, frameManager.FrameHost.UniqueId,
                frameManager.FrameHostLevel, insertLine, symbol, disallowJoins, out bool locked);
            if (locked || beam == null)
            {
                return beam;
            }
            segment.ProfileCurve.SetCurve(insertLine);
            beam.SetCenterAndOtherCommonParameters(frame.GetCreateBeamData(), isForCompundStructur: false);
            VerticalFrameSegment.SetSideParameterToBeam(beam, segment.Side);
            return beam;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    /// <summary>
    /// Updates the braces of a frame: each brace keeps to the members it was drawn between (its
    /// ends move with them), takes the type of its settings, is cut at its ends along those
    /// members, and cuts (or is cut by) the studs and noggings it crosses as its settings say. A
    /// brace standing in an opening loses its member.
    /// </summary>
    public class BraceUpdater
    {
        private readonly WallFramingManager _frameManager;

        public BraceUpdater(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public void UpdateBracing(TotalFrame frame, List<OrientedXYZBox> openingBoxes)
        {
            Document doc = _frameManager.FrameHost.Document;
            var studs = frame.GetVerticalBeams(doc);
            var noggings = frame.GetHorizontalNoggingBeams(doc);
            foreach (DiagonalFrameSegment brace in (frame.BracingManager?.Braces ?? new List<DiagonalFrameSegment>())
                         .Where(x => x?.ProfileCurve != null).ToList())
            {
                BracingInfo settings = brace.GetBraceSettings(frame);
                Line line = GetBraceLine(doc, brace);
                if (line == null || AdditionalStudUpdater.IsInOpening(_frameManager, line, openingBoxes))
                {
                    brace.RemoveAllBeams(doc);
                    continue;
                }
                settings?.UpdateTypeInfo(doc);
                FamilySymbol symbol = (settings != null && settings.IsTypeFoundInCurrentProject ? doc.GetElement(settings.TypeUID) as FamilySymbol : null)
                                      ?? brace.ProfileCurve.FramingBeamsMngr?.GetDefaultSymbol(doc);
                FamilyInstance beam = PlaceBrace(doc, frame, _frameManager.FrameHost.UniqueId, _frameManager.FrameHostLevel, brace, line, symbol);
                if (beam == null || settings == null)
                {
                    continue;
                }
                Cut(beam, studs, settings.CutType);
                Cut(beam, noggings, settings.CutTypeNogging);
            }
        }

        /// <summary>
        /// The member's top is cut along the brace lying on it.
        /// </summary>
        public static void SetBracingTopSlope(Element beam, FamilyInstance brace, TotalFrame frame)
        {
            (beam as FamilyInstance)?.SetTopSlopeFromElementOnTop(brace, frame, null);
        }

        /// <summary>
        /// The member's bottom is cut along the brace it stands on.
        /// </summary>
        public static void SetBracingBottomSlope(Element beam, FamilyInstance brace, TotalFrame frame)
        {
            (beam as FamilyInstance)?.SetBottomSlopeFromElementOnBottom(brace, frame, null);
        }

        /// <summary>
        /// The brace's line with each end moved onto the current line of the member it was drawn
        /// from (to); an end whose member is gone stays. Null when the ends meet.
        /// </summary>
        internal static Line GetBraceLine(Document doc, DiagonalFrameSegment brace)
        {
            Line line = brace.ProfileCurve.GetLine();
            if (line == null)
            {
                return null;
            }
            XYZ start = OnMember(doc, brace.StartInfo, line.GetEndPoint(0));
            XYZ end = OnMember(doc, brace.EndInfo, line.GetEndPoint(1));
            return start.DistanceTo(end) < 1e-6 ? null : Line.CreateBound(start, end);
        }

        private static XYZ OnMember(Document doc, BracingPickedPointInfo info, XYZ point)
        {
            string uid = info?.PickedSegment?.SegmentBeamUID;
            Curve curve = string.IsNullOrEmpty(uid) ? null : doc.GetElement(uid)?.GetLocationCurveCurve();
            if (curve == null)
            {
                return point;
            }
            Curve unbound = curve.Clone();
            unbound.MakeUnbound();
            return unbound.GetPointProjected(point);
        }

        /// <summary>
        /// Moves the brace's member onto the line (or creates it), gives it the symbol, keeps the
        /// line on the segment and cuts its ends along the members it was drawn between.
        /// </summary>
        internal static FamilyInstance PlaceBrace(Document doc, TotalFrame frame, string hostUid, Level level,
            DiagonalFrameSegment brace, Line line, FamilySymbol symbol)
        {
            if (symbol == null)
            {
                return null;
            }
            var beam = brace.ProfileCurve.PlaceFirstBeam(frame, doc, hostUid, level, line, symbol, true, out bool locked);
            if (locked || beam == null)
            {
                return beam;
            }
            brace.ProfileCurve.SetCurve(line);
            var startMember = GetMember(doc, brace.StartInfo);
            var endMember = GetMember(doc, brace.EndInfo);
            brace.JoinsToOnStart = startMember;
            brace.JoinsToOnEnd = endMember;
            beam.SetStartData(startMember);
            beam.SetEndData(endMember);
            return beam;
        }

        private static FamilyInstance GetMember(Document doc, BracingPickedPointInfo info)
        {
            string uid = info?.PickedSegment?.SegmentBeamUID;
            return string.IsNullOrEmpty(uid) ? null : doc.GetElement(uid) as FamilyInstance;
        }

        /// <summary>
        /// The brace cuts the members its box meets, or they cut it, as the cut type says.
        /// </summary>
        private static void Cut(FamilyInstance brace, List<FamilyInstance> members, BridgingCutType cutType)
        {
            BoundingBoxXYZ box = brace.get_BoundingBox(null);
            var crossing = members.Where(x => x != null && x.Id != brace.Id && Update.Cut.CustomConnectionCutter.BoxesMeet(box, x.get_BoundingBox(null)))
                .ToList();
            if (crossing.Count == 0 || cutType == BridgingCutType.None)
            {
                return;
            }
            if (cutType == BridgingCutType.BridgingElementCutsOtherElements)
            {
                MultiHostCutBeamsService.Cut(brace, crossing);
            }
            else
            {
                crossing.ForEach(x => MultiHostCutBeamsService.Cut(x, new List<FamilyInstance> { brace }));
            }
        }
    }
}

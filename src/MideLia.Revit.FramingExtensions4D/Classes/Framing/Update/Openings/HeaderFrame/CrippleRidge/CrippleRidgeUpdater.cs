/*
 * Computes one vertical line per peak of the header frame and keeps one cripple beam on each line.
 * GetRidgeLines walks neighbouring header segments and finds the peaks. CreateUpdateCrippleRidges
 * matches the stored ridge segments to those lines by index: it removes surplus segments, reuses
 * existing ones and appends new ones. CreateUpdateBeam then places, moves or deletes the single
 * beam of each segment. Four virtual hooks (frame, direction, plates height, stud type) let a
 * subclass run the same flow on another frame.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame.CrippleRidge
{
    /// <summary>
    /// Places the cripple ridges of an opening's header frame: one cripple at each peak of the
    /// header frame (where a rising segment meets a falling one), standing on the header frame's
    /// first members and reaching up to the top plates. They are kept in the header frame's
    /// TopCripleRidges.
    /// </summary>
    public class CrippleRidgeUpdater
    {
        private const double Tolerance = 1e-6;

        protected readonly WallFramingManager FrameManager;
        protected readonly FrameOpening FOpening;
        private readonly ComplexHeaderSillBase _complexUpdater;
        private readonly OpeningOverlayManager _overlayManager;
        private readonly FamilySymbol _symbol;

        public CrippleRidgeUpdater(WallFramingManager frameManager, FrameOpening fOpening, ComplexHeaderUpdater complexHeaderUpdater,
            OpeningOverlayManager overlayManager, FamilySymbol symbol)
            : this(frameManager, fOpening, (ComplexHeaderSillBase)complexHeaderUpdater, overlayManager, symbol)
        {
        }

        protected CrippleRidgeUpdater(WallFramingManager frameManager, FrameOpening fOpening, ComplexHeaderSillBase complexUpdater,
            OpeningOverlayManager overlayManager, FamilySymbol symbol)
        {
            FrameManager = frameManager;
            FOpening = fOpening;
            _complexUpdater = complexUpdater;
            _overlayManager = overlayManager;
            _symbol = symbol;
        }

        /// <summary>
        /// The frame whose ridges are placed.
        /// </summary>
        protected virtual OpeningHeaderFrame GetHeaderFrame()
        {
            return FOpening.HeaderFrame;
        }

        /// <summary>
        /// The direction the cripples run from the frame: up, to the top plates.
        /// </summary>
        protected virtual XYZ GetDirection()
        {
            return FrameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
        }

        /// <summary>
        /// Height of the plates the cripples stop at.
        /// </summary>
        protected virtual double GetPlatesHeight()
        {
            return PlateFrameExtensionUtils.GetTop_Plate_h(FrameManager.Frame);
        }

        protected virtual StudType GetStudType()
        {
            return StudType.TopCrippleRidgeStud;
        }

        public void CreateUpdateCrippleRidges()
        {
            var doc = FrameManager.FrameHost.Document;
            var headerFrame = GetHeaderFrame();
            if (headerFrame == null)
            {
                return;
            }

            if (headerFrame.TopCripleRidges == null)
            {
                headerFrame.TopCripleRidges = new TopRidgeCrippleManager();
            }

            // Lines come out in segment order, so index i of the lines pairs with ridge i; a ridge
            // keeps its beam while its line moves.
            List<Line> lines = GetRidgeLines(headerFrame, doc);
            // This list is changed in place, so every change stays in the header frame's manager.
            var ridges = headerFrame.TopCripleRidges.CrippleRidges;

            // Ridges no longer needed are removed with their beams.
            while (ridges.Count > lines.Count)
            {
                // The beams are removed before the segment is dropped, because once it is removed
                // from the list they can no longer be reached through it.
                ridges.Last().ProfileCurve.RemoveAllBeams(doc);
                ridges.RemoveAt(ridges.Count - 1);
            }

            for (int i = 0; i < lines.Count; i++)
            {
                // After trimming, ridges.Count is never above lines.Count. For example, with 2
                // stored ridges and 3 lines, i = 0 and 1 reuse ridges and i = 2 appends one.
                if (i == ridges.Count)
                {
                    ridges.Add(new VerticalFrameSegment(lines[i], i, FrameSide.Undefined, _symbol));
                }
                else
                {
                    ridges[i].ProfileCurve.SetCurve(lines[i]);
                }

                CreateUpdateBeam(ridges[i], lines[i], doc);
            }
        }

        private void CreateUpdateBeam(VerticalFrameSegment segment, Line line, Document doc)
        {
            var frame = FrameManager.Frame;
            // Entry 0 of the framing beams is read next, so this call with a count of 1 must come
            // first.
            UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, 1, doc);
            var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[0];
            var beam = framingBeam.GetBeam(doc) as FamilyInstance;
            // A locked beam is left as it is: its curve, parameters and overlay entry are not
            // touched.
            if (BeamCreator.IsBeamLocked(beam))
            {
                return;
            }

            // Without a symbol, or when the overlay manager refuses this line for the opening, the
            // beam entry is removed instead.
            if (_symbol == null || !_overlayManager.CanAddElement(line, _symbol, null, GetStudType(), FOpening.OpeningInfo.OpeningUID, frame.Get180()))
            {
                framingBeam.RemoveAll(doc);
                return;
            }

            // A null setting counts as joins allowed.
            bool disallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            if (beam != null)
            {
                UtilsWallPlus.AssignLocationCurve(beam, line, _symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
            }
            else
            {
                beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), FrameManager.FrameHost.UniqueId, doc, _symbol,
                    FrameManager.FrameHostLevel, line, disallowJoins, false, FOpening.OpeningInfo.OpeningUID);
                // Entry 0 is replaced by a new FramingBeam built from the created beam and the old
                // entry.
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[0] = new FramingBeam(beam, framingBeam);
            }

            // When no beam was obtained, parameters and the overlay entry are skipped.
            if (beam != null)
            {
                BeamCreator.SetCenterAndOtherCommonParameters(beam, frame.GetCreateBeamData(), false);
                // Registered under the same stud type and opening UID that were passed to
                // CanAddElement above.
                _overlayManager.Add(beam, GetStudType(), FOpening.OpeningInfo.OpeningUID);
            }
        }

        /// <summary>
        /// One line at each peak (in the cripples' direction) of the frame's segments: from where
        /// the first members of the two segments meet to the plates.
        /// </summary>
        private List<Line> GetRidgeLines(OpeningHeaderFrame headerFrame, Document doc)
        {
            var result = new List<Line>();
            XYZ direction = GetDirection();
            // Segments without a curve are dropped first, so "neighbours" below means neighbours
            // among the remaining ones.
            var segments = headerFrame.GetAllSegments(false).Where(x => x?.ProfileCurve?.GetCurve() != null).ToList();
            var intersector = new ProfileIntersectionProvider(FrameManager.FrameHostProfile.Profile, FrameManager.DatumPlane);

            // Fewer than two segments give no pairs and no lines.
            for (int i = 0; i < segments.Count - 1; i++)
            {
                double first = segments[i].ProfileCurve.GetVector().DotProduct(direction);
                double second = segments[i + 1].ProfileCurve.GetVector().DotProduct(direction);
                // A peak needs a rise and then a fall along the direction. For example, 0.5 then
                // -0.5 passes, while 0 (flat) then -0.5 or 0.5 then 0 is skipped.
                if (first <= Tolerance || second >= -Tolerance)
                {
                    continue;
                }

                XYZ start = GetMembersMeetingPoint(segments[i], segments[i + 1]);
                // Only the far hit of the profile along the direction is used; with no hit there
                // is no ridge here.
                intersector.ProvideIntersection(doc, start, direction, out XYZ _, out XYZ profileEnd);
                if (profileEnd == null)
                {
                    continue;
                }

                // The end is pulled back from the profile edge by the plates height. With the edge
                // at 10 and plates of 0.5, the end is at 9.5, and a start at 9.6 gives -0.1, so no
                // line.
                XYZ end = profileEnd - direction * GetPlatesHeight();
                if ((end - start).DotProduct(direction) > Tolerance)
                {
                    result.Add(LineUtils.NewLineBound(start, end));
                }
            }

            return result;
        }

        private XYZ GetMembersMeetingPoint(ProfileSegment first, ProfileSegment second)
        {
            var firstCurve = _complexUpdater.GetFirsItemInsertCurve(first);
            var secondCurve = _complexUpdater.GetFirsItemInsertCurve(second);
            XYZ point = null;
            if (firstCurve is Line firstLine && secondCurve is Line secondLine)
            {
                // Both members are extended to unbound lines so that they meet even when their
                // ends fall short of each other.
                point = IntersectionUtils.GetCurvesIntersectionPoint(
                    LineUtils.NewLineUnbound(firstLine.GetEndPoint(0), firstLine.Direction),
                    LineUtils.NewLineUnbound(secondLine.GetEndPoint(0), secondLine.Direction));
            }

            // When either member is not a line, or no intersection point is returned, the end of
            // the first segment's profile curve is used.
            return point ?? first.ProfileCurve.GetEndPoint();
        }
    }
}

/*
 * Builds, moves or removes the top trimmer studs on both sides of one opening, using a single
 * fixed symbol and a stud count per side. Update passes the stored fields to
 * CreateUpdateTopTrimmerStuds, which picks each side's segment, direction, count and side offset
 * and hands them to CreateUpdateTopTrimmerBySide. For each stud, the line is computed by
 * TopTrimmerUpdaterCustom.GetTopTrimmerLine and checked against the header, the minimal cut length
 * and the shared overlay manager. The stud is then created or reassigned, its parameters are set
 * and it is registered with the overlay manager.
 */
using MideLia.Geometry;
using MideLia.Revit.Extentions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using Autodesk.Revit.DB;
using FramingBeam = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FramingBeam;
using ConnectsToTopBottomProfileHelper = MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.ConnectsToTopBottomProfileHelper;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    public partial class TopTrimmerUpdaterObsolete : IUpdater
    {
        /// <summary>
        /// A static-entry variant that takes its dependencies explicitly rather than from a
        /// WallFramingManager.
        /// </summary>
        private readonly FramingHost _frameHost;
        private readonly Document _doc;
        private readonly TotalFrame _totalWallFrame;
        private readonly FrameOpening _fOpening;
        private readonly FamilySymbolAndDimensionData _fs;
        private readonly Level _l;
        private readonly IProfileIntersectionProvider _intersectManager;

        public TopTrimmerUpdaterObsolete(FramingHost frameHost, Document doc, TotalFrame totalWallFrame,
            FrameOpening fOpening, FamilySymbolAndDimensionData fs, Level l, IProfileIntersectionProvider intersectManager)
        {
            _frameHost = frameHost;
            _doc = doc;
            _totalWallFrame = totalWallFrame;
            _fOpening = fOpening;
            _fs = fs;
            _l = l;
            _intersectManager = intersectManager;
        }

        /// <summary>
        /// The instance entry only forwards the constructor's fields to the static routine, so both
        /// entries run the same logic.
        /// </summary>
        public void Update()
        {
            CreateUpdateTopTrimmerStuds(_frameHost, _doc, _totalWallFrame, _fOpening, _fs, _l, _intersectManager);
        }

        /// <summary>
        /// Left studs are inserted along the frame's start-to-end direction and right studs along
        /// end-to-start, each with its own count and side offset. Exceptions are swallowed, so a
        /// failure on the left side also skips the right side.
        /// </summary>
        public static void CreateUpdateTopTrimmerStuds(FramingHost frameHost, Document doc, TotalFrame totalWallFrame,
            FrameOpening fOpening, FamilySymbolAndDimensionData fs, Level l, IProfileIntersectionProvider intersectManager)
        {
            try
            {
                if (fOpening?.TopTrimmerStudsManager != null)
                {
                    var segment = fOpening.TopTrimmerStudsManager.GetLeftSegment();
                    // The left side's direction comes from StartToEndDirection here, not from the
                    // FrameV vectors.
                    var insertVector = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                    // The left count comes from GetSingularCount while the right uses CountRight,
                    // so the two sides may take their counts by different rules.
                    var count = fOpening.TopTrimmerStudsManager.GetSingularCount();

                    CreateUpdateTopTrimmerBySide(frameHost, doc, fs, l, count, segment, insertVector,
                        totalWallFrame, fOpening, fOpening.GetSideOffsetForTopTrimmerLeft(doc, totalWallFrame), intersectManager);

                    segment = fOpening.TopTrimmerStudsManager.GetRightSegment();
                    insertVector = totalWallFrame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                    count = fOpening.TopTrimmerStudsManager.CountRight;

                    CreateUpdateTopTrimmerBySide(frameHost, doc, fs, l, count, segment, insertVector,
                        totalWallFrame, fOpening,  fOpening.GetSideOffsetForTopTrimmerRight(doc, totalWallFrame), intersectManager);
                }
            }
            catch
            {
                // ignored
            }
        }
            /// <summary>
        /// Frames count top trimmers of the symbol side by side on one side of the opening: the
        /// first stands offset from the side's segment along insertVector, each next one a member
        /// width further, from the top of the header up to the top plate. Studs past the count are
        /// removed.
        /// </summary>
        public static void CreateUpdateTopTrimmerBySide(FramingHost frameHost, Document doc, FamilySymbolAndDimensionData fs, Level l,
            int count, VerticalFrameSegment segment, XYZ insertVector, TotalFrame totalWallFrame, FrameOpening fOpening, double offset,
            IProfileIntersectionProvider intersectManager)
        {
            if (segment?.ProfileCurve == null || fs?.Symbol == null)
            {
                return;
            }

            string openingUid = fOpening.OpeningInfo.OpeningUID;
            var openingHeader = new SharedSegmentAndHeader(fOpening, doc, totalWallFrame);
            var bottomToTop = totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop;
            // A null DissallowJoins setting is treated as false, so joins are allowed when the
            // setting is unset.
            bool disallowJoins = totalWallFrame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            // The segment's beam list is adjusted to count first, because the loop below reads
            // FramingBeams[i] for every i below count.
            UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, count, doc);

            for (int i = 0; i < count; i++)
            {
                // The shift reaches the stud's centre: half a member width past the offset, then
                // one full width per earlier stud. With offset 0.1 and B 0.15, stud 0 shifts 0.175
                // and stud 1 shifts 0.325.
                XYZ shift = insertVector * (offset + fs.B / 2 + i * fs.B);
                // When no cripple insert data is found, or the computed line does not run upward,
                // the shifted segment line is returned unchanged. In that case point stays null
                // and both flanges stay 0.
                var insertLine = TopTrimmerUpdaterCustom.GetTopTrimmerLine(totalWallFrame, doc, intersectManager, fOpening, openingHeader,
                    openingUid, segment.ProfileCurve.GetStartPoint() + shift, segment.ProfileCurve.GetEndPoint() + shift, bottomToTop,
                    out var point, out var headerExists, out var bottomFlange, out var topFlange);
                var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i];
                var beam = framingBeam.GetBeam(doc) as FamilyInstance;
                // A locked stud is skipped before any removal or overlay registration, so it keeps
                // its place even when the checks below would fail.
                if (BeamCreator.IsBeamLocked(beam))
                {
                    continue;
                }

                // Half of each end flange is taken off the line length. A 2.0 line with flanges
                // 0.1 and 0.06 gives 1.92.
                double cutLength = insertLine.Length - bottomFlange / 2 - topFlange / 2;
                // The stud is removed if there is no header, if its cut is below the deletion
                // threshold, or if the overlay manager refuses the line.
                if (!headerExists ||
                    cutLength < totalWallFrame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(Mark.StudType.TopTrimmerStud) ||
                    !OpeningUpdater.OverlayManagerSingelton.CanAddElement(insertLine, fs.Symbol, point, Mark.StudType.TopTrimmerStud, openingUid, totalWallFrame.Get180()))
                {
                    // Everything held by this slot is removed, and the loop moves on to the next
                    // index.
                    framingBeam.RemoveAll(doc);
                    continue;
                }

                if (beam != null)
                {
                    UtilsWallPlus.AssignLocationCurve(beam, insertLine, fs.Symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                }
                else
                {
                    beam = BeamCreator.CreateBeam(totalWallFrame.GetCreateBeamData(), frameHost.UniqueId, doc, fs.Symbol, l, insertLine,
                        disallowJoins, false, openingUid);
                    // The new beam replaces slot i, built from the previous entry, so later passes
                    // find it at the same index.
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i] = new FramingBeam(beam, framingBeam);
                }

                // If creation returned no beam, no parameters are set and nothing is registered
                // for this slot.
                if (beam == null)
                {
                    continue;
                }

                // The top-plate intersection found for the line is stored on the slot; it is null
                // when the fallback line was used.
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].JoinstoOnEnd = point;
                BeamCreator.SetCenterAndOtherCommonParameters(beam, totalWallFrame.GetCreateBeamData(), false);
                BeamCreator.SetTopFlange(beam, topFlange);
                // The one header built before the loop is reused for every stud's slope and
                // flange.
                OpeningUpdater.SetTopSlopeAndFlangeForTopOpening(openingHeader, beam, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i], totalWallFrame, true);
                // Only studs that were placed or moved in this pass are registered with the
                // overlay manager, under the segment's tag.
                OpeningUpdater.OverlayManagerSingelton.Add(beam, Mark.StudType.TopTrimmerStud, openingUid, segment.TMP_TAG);
            }
        }
    }
}

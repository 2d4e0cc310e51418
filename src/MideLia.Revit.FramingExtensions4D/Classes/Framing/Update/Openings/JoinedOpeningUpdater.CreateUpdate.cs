/*
 * Builds and updates the framing members of a joined opening, meaning several openings that share
 * sill and header segments. CreateUpdate runs the work in two stages chosen by the update mode.
 * The horizontal stage stores the opening, moves top-support headers into their own pool, computes
 * intermediate data, drops middle trimmers in near-zero gaps and then places headers and sills.
 * The vertical stage places trimmers, kings, bottom and top trimmers, top and then bottom
 * cripples, braces, and finally start and end data from the joins. Between steps a user cancel in
 * the progress bar returns true, while any exception is swallowed and gives false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.GlobalConstants.GlobalParameters.OpeningProfileParameters;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Utilities;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.OpeningFrame;
using Ac.ProgressBar;
using JetBrains.Annotations;
using Level = Autodesk.Revit.DB.Level;
using Line = Autodesk.Revit.DB.Line;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public partial class JoinedOpeningUpdater : InBetweenBase
    {
        /// <summary>
        /// Stud list for aligning bottom cripples when the wall setting to auto-align cripples with
        /// studs is off. In that case CreateUpdateBottomCrippleStuds aligns against this list
        /// instead of the wall's vertical segments.
        /// </summary>
        private readonly List<VerticalFrameSegment> _topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();

        public bool PlaceTopTrimmersOnlyOnMostLeftAndRightOpening = true;

        /// <summary>
        /// Keeps one CrippleStudManager per shared sill segment, matched by position: the k-th
        /// segment reuses the k-th manager or gets a new one. Returns true only when the user
        /// cancels through the progress bar. Otherwise it returns false, including when an
        /// exception stops the loop partway, leaving the segments processed so far updated.
        /// </summary>
        public bool CreateUpdateBottomCrippleStuds(JoinedFrameOpening jOpening)
        {
            try
            {
                if (jOpening.BottomCrippleManagers == null)
                    jOpening.BottomCrippleManagers = new List<CrippleStudManager>();
                else
                {
                    // Surplus managers are removed from the end. For example, with 5 managers and
                    // 3 sill segments, the beams of managers 3 and 4 are deleted from the document
                    // and RemoveRange(3, 2) drops them from the list.
                    var currentNew = jOpening.SillPool.SharedSegments.Count;
                    if (jOpening.BottomCrippleManagers.Count > currentNew)
                    {
                        var index = currentNew;
                        var count = jOpening.BottomCrippleManagers.Count - currentNew;
                        for (var i = index; i < jOpening.BottomCrippleManagers.Count; i++)
                            DocumentUtils.DeleteElements(jOpening.BottomCrippleManagers[i].GetAllBeams(_doc), _doc);
                        jOpening.BottomCrippleManagers.RemoveRange(index, count);
                    }
                }
                int k = 0;
                foreach (var sharedSillSegment in jOpening.SillPool.SharedSegments)
                {
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;
                    // Settings come from the biggest of the openings that share this sill segment,
                    // so one segment uses a single configuration even when its openings differ.
                    var biggestOpening = jOpening.FindBiggestOpening(sharedSillSegment.SharedSegment.SharedSegment.SharedBetween);
                    var openingSettings = biggestOpening.OpeningSettings;

                    var originalSillLine = sharedSillSegment.SharedSegment.GetOriginalLine(_frameVectors);
                    // Only bottom trimmers attached to this sill segment count, summed by side.
                    // The line is then shortened by each side's total, for example 0.25 on the
                    // left and 0.5 on the right, so that cripples fall between the trimmers.
                    double widthOfTrimmerLeft =
                        jOpening.BottomTrimmerManagers.FindAll(x => x.AttachedToUid == sharedSillSegment.Uid)
                            .Where(x => x.LeftStuds.Side == FrameSide.Left).Sum(x => x.GetWidth(Frame, _doc));
                    double widthOfTrimmerRight =
                        jOpening.BottomTrimmerManagers.FindAll(x => x.AttachedToUid == sharedSillSegment.Uid)
                            .Where(x => x.LeftStuds.Side == FrameSide.Right).Sum(x => x.GetWidth(Frame, _doc));
                    originalSillLine = originalSillLine.LengthenLine(-widthOfTrimmerLeft, -widthOfTrimmerRight);

                    // An end is extended only when the segment's first (or last) in-between is the
                    // outermost one of the joined opening and that side's king has no custom
                    // count. Any exception, including a segment with no in-betweens, leaves the
                    // shortened line as it is.
                    try
                    {
                        originalSillLine = new LengthenCrippleZoneSpecialCaseJoinedOpening(_wallFramingManager,
                            sharedSillSegment.SharedSegment.InBetweens.FirstOrDefault()
                                .IsMostLeftInBetweenInJoinedOpening && !(jOpening.LeftKingManager.CustomKingType
                                .HasCount(FrameSide.Left)),
                            sharedSillSegment.SharedSegment.InBetweens.LastOrDefault()
                                .IsMostRightInBetweenInJoinedOpening && !(jOpening.RightKingManager.CustomKingType
                                .HasCount(FrameSide.Right)),
                            jOpening.LeftTrimmerManager.CustomTrimmerType,
                            jOpening.RightTrimmerManager.CustomTrimmerType)
                            .LengthenSillCrippleZone(originalSillLine);
                    }
                    catch
                    {
                    }

                    // Defaults: the wall's vertical stud symbol and no mounting block type. The
                    // checks below may replace them.
                    SerializedTypeByDepth bottomMountingBlockType = null;
                    FamilySymbol BottomCrippleFS = _verticalStudFS;

                    try
                    {
                        // Later choices override earlier ones. The top trimmer layered type
                        // applies first, then the first trimmer type, then the second. When both
                        // trimmer flags are set, the second type wins, and each lookup falls back
                        // to the symbol chosen so far.
                        if (biggestOpening != null)
                            if (biggestOpening.BottomCrippleStudsManager.UseTrimmerFamilyForTopCripples)
                            {
                                var sym = new LayeredSymbols();
                                sym.Init(openingSettings.TopTrimmerLayeredTypes.Types, _doc, _coreLayerWidth,
                                    _verticalStudFS);
                                BottomCrippleFS = sym.GetSymbol(1).Symbol;
                                bottomMountingBlockType = openingSettings?.TopTrimmerLayeredTypes?.Types?.FirstOrDefault();
                            }
                        try
                        {
                            // The configs gathered here come from every in-between of every sill
                            // segment, not just the current one, so every segment gets the same
                            // trimmer-based choice.
                            var bottomTrimmers =
                                jOpening.SillPool?.SharedSegments.SelectMany(
                                    x => x.SharedSegment.InBetweens.Select(y => y.Config));
                            var settings =
                                PickBottomTrimmerSettingsForSillIfToPlaceBottomCripples(bottomTrimmers);
                            if (settings.UseFirstTrimerTypeForBottomCripple)
                            {
                                var symbol = settings.GetFirstSymbol(_doc, _coreLayerWidth,BottomCrippleFS, true);
                                if (symbol != null)
                                    BottomCrippleFS = symbol;
                                bottomMountingBlockType = settings.GetFirstSymbol1(BottomCrippleFS, true);
                            }
                            
                            if (settings.UseSecondTrimerTypeForBottomCripple)
                            {
                                var symbol = settings.GetFirstSymbol(_doc, _coreLayerWidth,BottomCrippleFS, false);
                                if (symbol != null)
                                    BottomCrippleFS = symbol;
                                bottomMountingBlockType = settings.GetFirstSymbol1(BottomCrippleFS, false);
                            }
                        } catch
                        {
                        }
                    }
                    catch
                    {
                    }

                    // Reuses the manager at position k when there is one.
                    // CreateBottomCrippleManager then reapplies the defaults and the new side
                    // curve to that manager, and the throwaway manager it returns is discarded.
                    CrippleStudManager _crippleStudManagerNew;
                    if (jOpening.BottomCrippleManagers.Count > k)
                    {
                        _crippleStudManagerNew = jOpening.BottomCrippleManagers[k];
                        CreateBottomCrippleManager(originalSillLine, BottomCrippleFS, openingSettings, _crippleStudManagerNew);
                    }
                    else
                    {
                        _crippleStudManagerNew = CreateBottomCrippleManager(originalSillLine, BottomCrippleFS, openingSettings);
                        jOpening.BottomCrippleManagers.Add(_crippleStudManagerNew);
                    }

                    // k advances even when the manager is later deleted because the sill bottom is
                    // invalid, which keeps managers aligned with segment positions.
                    k++;

                    // When auto-align is off, alignment is still forced on, but against
                    // _topCripplesFroBottomCrippleAllign instead of the wall studs gathered in the
                    // constructor.
                    var autoAllignWithStuds =
                        Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;
                    var studList = _verticalSegmenstForCripples;
                    // Placement data uses the final sill length, after trimmer shortening and any
                    // special-case lengthening.
                    var cripplePlacementData = _crippleStudManagerNew.GetCripplePlacementData(originalSillLine.ApproximateLength, _frame, _doc);
                    if (!autoAllignWithStuds)
                    {
                        studList = _topCripplesFroBottomCrippleAllign;
                        autoAllignWithStuds = true;
                    }

                    var bs = BottomCrippleUpdaterFactory.Create(_wallFramingManager, null,
                        _intersectManager,
                        sharedSillSegment, _crippleStudManagerNew, jOpening.OpeningUid, 0, autoAllignWithStuds, studList,
                        bottomMountingBlockType);

                    // Validity is tested looking downward (BottomToTop negated). A sill segment
                    // whose bottom fails the test gets its cripple framing deleted instead of
                    // updated.
                    var validJoinedSillBottom = IsJoinedSillBottomValid(sharedSillSegment, _intersectManager,
                        _frameVectors.BottomToTop.Negate());
                    if (validJoinedSillBottom)
                        bs.CreateUpdateBottomCrippleBySide(cripplePlacementData, originalSillLine);
                    else
                        FrameDeleter.Delete(_crippleStudManagerNew, _doc);
                }
            }
            catch
            {
            }

            return false;
        }

        private CrippleStudManager CreateBottomCrippleManager(Line originalSillLine, FamilySymbol botCrippleFs, [NotNull] DefaultOpeningFrameInfoBase openingSettings, CrippleStudManager existing = null)
        {
            // For example, a start point (10, 0, 3) with BottomToTop (0, 0, 1) gives a stud line
            // ending at (10, 0, 5).
            var startPt = CurveUtils.GetEndPoint(originalSillLine, 0);
            var studLine =
                LineUtils.NewLineBound(startPt,
                    startPt + _frameVectors.BottomToTop*2);
            var LeftCrippleSegment =
                new VerticalFrameSegment(studLine,
                    0,
                    FrameSide.Left, botCrippleFs);

            var _crippleStudManagerNew = new CrippleStudManager(0);
            _crippleStudManagerNew.LeftStuds.Segments.Add(LeftCrippleSegment);
            _crippleStudManagerNew.OpeningLeftSideCurve = new ProfileCurve(studLine, botCrippleFs);
            FrameOpeningSettingsApplyer.ApplyDefaultToBottomCrippleManager(_crippleStudManagerNew, openingSettings);


            if (existing != null)
            {
                FrameOpeningSettingsApplyer.ApplyDefaultToBottomCrippleManager(existing, openingSettings);
                LeftCrippleSegment.ProfileCurve.FramingBeamsMngr = existing.GetLeftSegment().ProfileCurve.FramingBeamsMngr;
                existing.OpeningLeftSideCurve = new ProfileCurve(studLine, botCrippleFs);
            }

            return _crippleStudManagerNew;
        }
        /// <summary>
        /// Full constructor used for updating. The wall's vertical segments are gathered for
        /// cripple alignment only when auto-align with studs is enabled, otherwise the field stays
        /// null.
        /// </summary>
        public JoinedOpeningUpdater(FramingHost frameHost, Level frameHostLevel, TotalFrame frame, double coreLayerWidth,
            ProfileIntersectionProvider intersectManager, FrameVectors frameVectors,
            FamilySymbol verticalStudfs, WallFramingManager wallFramingManager)
            : base(frameHost, frame, frameVectors)
        {
            _intersectManager = intersectManager;
            _coreLayerWidth = coreLayerWidth;
            _wallFramingManager = wallFramingManager;
            _frameHostLevel = frameHostLevel;
            _verticalStudFS = verticalStudfs;
            _verticalSegmenstForCripples = Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value ? OpeningUpdater.GetVerticalSegments(_doc, frame, _wallFramingManager) : null;
        }

        /// <summary>
        /// Exposes the joined-opening calculation model computed for this updater.
        /// </summary>
        internal JoinedOpeningCalculationModel GetCalculationModel()
        {
            return _calculationModel;
        }

        /// <summary>
        /// Lighter constructor. Its body does not assign the intersection provider, wall framing
        /// manager, level or stud symbol that the update and cripple code read.
        /// </summary>
        public JoinedOpeningUpdater(FramingHost frameHost, TotalFrame frame, FrameVectors frameVectors, double coreLayerWidth) : base(frameHost, frame, frameVectors)
        {
            _coreLayerWidth = coreLayerWidth;
            _frameHost = frameHost;
            Frame = frame;
            _frameVectors = frameVectors;
        }

        /// <summary>
        /// Returns true only on a user cancel and false otherwise, including after a swallowed
        /// exception. The order matters: headers and sills exist before trimmers, kings before
        /// cripples, and start and end data are set last.
        /// </summary>
        public bool CreateUpdate(JoinedFrameOpening jOpening, OpeningSymbols openingSymbols,
            OpeningUpdateMode updateMode)
        {
            try
            {
                // Init must run first because MigrateTopSupportHeadersToOwnCollection and
                // NulifyInBetweenTrimmersIfGapBetweenOpeningsIsZero read the stored opening.
                if (updateMode.IsHorizontalUpdateAllowed())
                {
                    Init(jOpening);
                    MigrateTopSupportHeadersToOwnCollection();
                    CalculateIntermediateData(jOpening);
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    // The tolerance is the stud symbol's B value, and gaps up to a tenth of it
                    // count as zero. For example, B = 0.125 gives a threshold of 0.0125.
                    NulifyInBetweenTrimmersIfGapBetweenOpeningsIsZero(_verticalStudFS.GetB());
                    CreateUpdateHeaderSill(jOpening, openingSymbols);
                }

                if (updateMode.IsVerticalUpdateAllowed())
                {
                    CreateUpdateTrimmer(jOpening);
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    CreateUpdateKing(jOpening);
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    // The two-segment path is always taken for Wood configurations. Otherwise it
                    // is taken only when the picked cripple settings have
                    // TopCripplesPlacingByVirtualHeader false. Null settings or an exception keep
                    // the special-case path.
                    var isTwoSegmentForTopTrimerCase = _frame.GetConfigurationType() == DataClasses.DefaultConfig.Config.ConfigurationType.Wood;
                    if (!isTwoSegmentForTopTrimerCase)
                    {
                        try
                        {
                            var jOpeningTopConfig =
                                jOpening.SillPool?.SharedSegments.SelectMany(x => x.SharedSegment.InBetweens.Select(y => y.Config));
                            isTwoSegmentForTopTrimerCase = PickCrippleSettingsForSillIfToPlaceTrimmers(jOpeningTopConfig)?
                                                               .TopCripplesPlacingByVirtualHeader == false;
                        }
                        catch
                        {
                        }
                    }

                    if (isTwoSegmentForTopTrimerCase)
                        CreateUpdateBottomTrimmers(jOpening, openingSymbols);
                    else
                        CreateUpdateBottomTrimmersSpecialCaseAsTopTrimmers(jOpening, openingSymbols);
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    // Shorter bottom trimmers are suppressed only when the two-segment flag is set
                    // and the configuration is not Wood.
                    CreateUpdateTopTrimmers(jOpening, openingSymbols,
                        DoNotPlaceShorterBottomTrimmersInTwoSegmentJoin &&
                        _frame.GetConfigurationType() != DataClasses.DefaultConfig.Config.ConfigurationType.Wood);
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    CreateUpdateTopCrippleStuds(jOpening);
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    // Bottom cripples run after top cripples and use the sill segments and bottom
                    // trimmers placed earlier in this stage.
                    CreateUpdateBottomCrippleStuds(jOpening);
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    CreateUpdateOpeningHeaderDiagonalBraces(jOpening);
                }

                // Start and end data are read from the joins only after all vertical members
                // exist, then the sill and header start data are set.
                if (updateMode.IsVerticalUpdateAllowed())
                {
                    new StartEndDataSetter(_frame).SetFromJoins(jOpening, _frameHost.Document);
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    SetSillHeaderStartData(jOpening);
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Only middle in-betweens are affected. The outermost left and right trimmers stay even
        /// when the gap is zero, and an exception skips the rest silently.
        /// </summary>
        private void NulifyInBetweenTrimmersIfGapBetweenOpeningsIsZero(double tolerance)
        {
            try
            {
                var middleInBetweenTrimmers = _jOpening.InBetweens.InBetweens.Where(x =>
                    !x.IsMostLeftInBetweenInJoinedOpening &&
                    !x.IsMostRightInBetweenInJoinedOpening &&
                    x.InBetween.GapWidth.IsLessOrEqual(0.1 * (tolerance)));

                foreach (var middleInBetweenTrimmer in middleInBetweenTrimmers)
                    middleInBetweenTrimmer.Config.Trimmer.Nulify();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves every header segment that carries a top-support header into TopSupportPool,
        /// creating the pool when needed. It then clears the top-support header and settings on all
        /// header segments. Because of this clearing, a repeat call finds nothing to move and adds
        /// no duplicates.
        /// </summary>
        private void MigrateTopSupportHeadersToOwnCollection()
        {
            try
            {
                if (_jOpening.HeaderPool != null)
                {
                    var topSupportPairs = _jOpening.HeaderPool.SharedSegments
                        .Where(x => x.TopSupportHeader != null)
                        .Select(x => x).ToList();
                    if (topSupportPairs.Any())
                    {
                        if (_jOpening.TopSupportPool == null) _jOpening.TopSupportPool = new SharedHeadersSimple();

                        foreach (var topSupportPair in topSupportPairs)
                            _jOpening.TopSupportPool.SharedSegments.Add(
                                new SharedSegmentAndHeaderSimple(topSupportPair, _doc, _frameVectors, _coreLayerWidth));
                        _jOpening.HeaderPool.SharedSegments.ForEach(x =>
                        {
                            x.TopSupportHeader = null;
                            x.TopSupportHeaderSettings = null;
                        });
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the opening that the helper methods read, so it must be called before them.
        /// </summary>
        public void Init(JoinedFrameOpening jOpening)
        {
            _jOpening = jOpening;
        }
    }
}

/*
 * Builds the placement data for top cripple studs above the headers of a joined frame opening.
 * GetTopCrippleCreationData turns each shared header segment into a TopCripleCreationData record.
 * A segment becomes a record on its own unless its cripple settings ask for placement by virtual
 * header. In that case neighbouring segments are first grouped by the calculation model and each
 * group becomes one record. PrepareForTopCripleCreation takes one record and trims its line by
 * trimmer and king offsets, then extends it by adjusted trimmer dimensions. It reuses or creates
 * the CrippleStudManager at position counter in jOpening.TopCrippleManagers and returns the
 * placement data. CreateTopCrippleManager builds a manager from a short vertical line at the start
 * of the header line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Utilities;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public partial class JoinedOpeningUpdater : InBetweenBase
    {
        /// <summary>
        /// Turns one creation record into a cripple zone: its horizontal length, the family symbol,
        /// the manager stored at index counter of jOpening.TopCrippleManagers, and the placement
        /// data. Distances are measured along the frame's LeftToRight vector and converted onto the
        /// record's line direction when the line is edited.
        /// </summary>
        private void PrepareForTopCripleCreation(
            JoinedFrameOpening jOpening,
            TopCripleCreationData topCrippleData,
            int counter,
            out double length,
            out Autodesk.Revit.DB.FamilySymbol topCrippleSymbol,
            out CrippleStudManager topCrippleManager,
            out CripplePlacementData placementData)
        {
            // The first top trimmer manager gives the width removed at the left end, and the last
            // one gives the width removed at the right end. With a single manager, both come from
            // the same object.
            var topTrimmerManagers = topCrippleData.TopTrimmerManagers;
            var leftMmPlacementDataOffset = topTrimmerManagers
                .FirstOrDefault()
                .GetWidth(Frame, _doc, FrameSide.Left);

            var rightMmPlacmentDataOffset = topTrimmerManagers
                .LastOrDefault()
                .GetWidth(Frame, _doc, FrameSide.Right);

            // When headers are not connected to internal kings, each side's offset also grows by
            // the distance to its last king centre. The zone then starts and ends beyond the king
            // studs. A side with no king manager keeps only the trimmer width.
            if (!GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(Frame.CommonWallFrameInfo.ToolsSettings,
                GLOBAL_SETTINGS.StandartHeaderStudType))
            {
                //many opening case..
                var lsm = topCrippleData.LeftSide?.LeftKingManager;
                if (lsm != null)
                {
                    leftMmPlacementDataOffset += lsm.GetDistanceToLastKingCenter(FrameSide.Left);
                }

                var rsm = topCrippleData.RightSide?.RightKingManager;
                if (rsm != null)
                {
                    rightMmPlacmentDataOffset += rsm.GetDistanceToLastKingCenter(FrameSide.Right);
                }
            }
            // FinalLine may run either way. vectorLocal is flipped to point left to right, so each
            // converted distance is applied along the same direction as the frame's LeftToRight
            // vector.
            var vectorLocal = topCrippleData.FinalLine.Direction;
            if (!VectorUtils.IsVectorPointingToSide(topCrippleData.FinalLine.Direction, _frameVectors.LeftToRight, 0))
            {
                vectorLocal = vectorLocal.Negate();
            }

            // Negative amounts shorten the line. Each offset along LeftToRight is converted to the
            // equivalent distance along vectorLocal, so a slanted line is cut by more than the
            // horizontal offset.
            var newLine = LineUtils.LengthenLine(topCrippleData.FinalLine,
                -PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(leftMmPlacementDataOffset,
                    _frameVectors.LeftToRight, vectorLocal),
                -PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(rightMmPlacmentDataOffset,
                    _frameVectors.LeftToRight, vectorLocal)
            );
            // Converts the trimmed line's length back into a span along LeftToRight; this is the
            // value handed to GetCripplePlacementData.
            length = PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(newLine.ApproximateLength, newLine.Direction, _frameVectors.LeftToRight);


            // Both distances stay zero when no source below applies. Zero means no extension at
            // that end, because the IsDoublesEqual checks further down skip it.
            double leftTrimmerDistance = 0;
            double rightTrimmerDistance = 0;
            // If the first top trimmer has a custom type with a left count, the distance is the
            // first item's dimension of a CustomTopBottomTrimmerStudManager. If building or
            // querying that manager throws, it falls back to GetB of the first top trimmer with
            // the Automatic side.
            if (topTrimmerManagers.First().CustomTopTrimmerType.HasCount(FrameSide.Left))
            {
                try
                {
                    var ttm = new CustomTopBottomTrimmerStudManager(topTrimmerManagers.First(),
                        topTrimmerManagers.First().CustomTopTrimmerType,
                        _doc,
                        _frame.GetCurrentLayerWidth(),
                        _frame.CommonWallFrameInfo.FrameV);
                    leftTrimmerDistance = ttm.GetFirstItemDimension(FrameSide.Left);
                }
                catch
                {
                    leftTrimmerDistance = topTrimmerManagers.First().GetB(_doc, FrameSide.Automatic);
                }
            }
            else if (topCrippleData.LeftSide != null)
            {
                //will pass through only if there is trimmer or header under OVERHANG
                if (topCrippleData.LeftSide.LeftMainTrimmerStudsManager != null)
                {
                    double dimension;
                    // Asks the left opening's main trimmer studs, from their right side, whether
                    // they pass through at the top. If they do, the first left king dimension is
                    // used, but only when kings exist; otherwise the distance stays zero. If they
                    // don't, the returned dimension is used.
                    bool passThrough = topCrippleData.LeftSide.LeftMainTrimmerStudsManager.GetPassThroughDistanceTop(_doc, out _, out dimension, GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Right);

                    if (passThrough)
                    {
                        if (topCrippleData.LeftSide.LeftKingManager != null && topCrippleData.LeftSide.LeftKingManager.HasCount())
                        {
                            leftTrimmerDistance = topCrippleData.LeftSide.LeftKingManager.GetFirstItemDimension(FrameSide.Left);
                        }
                    }
                    else
                    {
                        leftTrimmerDistance = dimension;
                    }
                }
                else if (topCrippleData.LeftSide.LeftTrimmerManager != null)
                {
                    // With only a plain left trimmer manager, the distance is set only when it
                    // does not pass through; a pass-through leaves zero.
                    bool passThrough = topCrippleData.LeftSide.LeftTrimmerManager.GetPassThroughDistanceTop(_doc, out _, out var dimension, GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Left);

                    if (!passThrough)
                    {
                        leftTrimmerDistance = dimension;
                    }
                }
            }

            // Mirrors the left-side logic for the last top trimmer. The difference is that a
            // failure in the custom manager leaves rightTrimmerDistance at zero instead of falling
            // back to GetB.
            if (topTrimmerManagers.Last().CustomTopTrimmerType.HasCount(FrameSide.Right))
            {
                try
                {
                    var ttm = new CustomTopBottomTrimmerStudManager(topTrimmerManagers.Last(),
                        topTrimmerManagers.Last().CustomTopTrimmerType,
                        _doc,
                        _frame.GetCurrentLayerWidth(),
                        _frame.CommonWallFrameInfo.FrameV);
                    rightTrimmerDistance = ttm.GetFirstItemDimension(FrameSide.Right);
                }
                catch
                {

                }
            }
            else if (topCrippleData.RightSide != null)
            {
                //will pass through only if there is trimmer or header under OVERHANG
                if (topCrippleData.RightSide.RightMainTrimmerStudsManager != null)
                {
                    double dimension = 0;
                    // The right opening's main trimmer studs are queried from their left side,
                    // which faces the shared header.
                    bool passThrough = topCrippleData.RightSide.RightMainTrimmerStudsManager.GetPassThroughDistanceTop(_doc, out _, out dimension, GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Left);
                    if (passThrough)
                    {
                        if (topCrippleData.RightSide.RightKingManager != null && topCrippleData.RightSide.RightKingManager.HasCount())
                        {
                            rightTrimmerDistance = topCrippleData.RightSide.RightKingManager.GetFirstItemDimension(FrameSide.Right);
                        }
                    }
                    else
                    {
                        rightTrimmerDistance = dimension;
                    }
                }
                else if (topCrippleData.RightSide.RightTrimmerManager != null)
                {
                    var dimension = 0d;
                    double d2 = 0.0;
                    // The first out value, d2, is read into a local and not used afterwards.
                    bool passThrough = topCrippleData.RightSide.RightTrimmerManager.GetPassThroughDistanceTop(_doc, out d2, out dimension, GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Left);
                    if (!passThrough)
                    {
                        rightTrimmerDistance = dimension;
                    }
                }
            }

            // The default symbol is the vertical stud family. It is replaced by layer index 1 of
            // the biggest opening's top-trimmer layered types when that opening's top cripple
            // manager asks for the trimmer family. Any exception keeps the default.
            topCrippleSymbol = _verticalStudFS;


            try
            {
                if (topCrippleData.BiggestOpeningInThisVirtualJoin != null
                    && topCrippleData.BiggestOpeningInThisVirtualJoin.TopCrippleStudsManager
                        .UseTrimmerFamilyForTopCripples)
                {
                    var layeredSymbols = new LayeredSymbols();
                    layeredSymbols.Init(
                        topCrippleData.BiggestOpeningInThisVirtualJoin.OpeningSettings.TopTrimmerLayeredTypes.Types,
                        _doc, _coreLayerWidth, _verticalStudFS);
                    topCrippleSymbol = layeredSymbols.GetSymbol(1).Symbol;
                }
            }
            catch
            {
            }

            // The stored dimension d becomes d/2 - (B - d)/2, which equals d - B/2, where B is the
            // symbol's GetB. Example: d = 0.3, B = 0.2 gives 0.15 + 0.05 = 0.2. If d < B/2 the
            // result is negative, so the end is pulled in rather than pushed out.
            if (!DoubleUtilities.IsDoublesEqual(leftTrimmerDistance, 0))
            {
                leftTrimmerDistance = leftTrimmerDistance / 2 -
                           (topCrippleSymbol.GetB() - leftTrimmerDistance) / 2;
                length += leftTrimmerDistance;
            }

            // Same adjustment for the right end; the adjusted value is also added to length, so
            // length and newLine stay in step.
            if (!DoubleUtilities.IsDoublesEqual(rightTrimmerDistance, 0))
            {
                rightTrimmerDistance = rightTrimmerDistance / 2 -
                                   (topCrippleSymbol.GetB() - rightTrimmerDistance) / 2;
                length += rightTrimmerDistance;
            }

            // Positive distances now extend newLine by the adjusted trimmer amounts, converted
            // onto vectorLocal like the earlier trim.
            newLine = LineUtils.LengthenLine(
                newLine, 
                PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(leftTrimmerDistance,
                    _frameVectors.LeftToRight, vectorLocal),
                PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(rightTrimmerDistance,
                    _frameVectors.LeftToRight, vectorLocal));

            // counter selects the manager slot. An existing manager at that index gets settings
            // and left curve reapplied, and the new manager that CreateTopCrippleManager returns
            // in that branch is discarded. Otherwise a fresh manager is appended, so counter
            // should advance one by one from zero. Both calls pass _verticalStudFS, not
            // topCrippleSymbol.
            if (jOpening.TopCrippleManagers.Count > counter)
            {
                topCrippleManager = jOpening.TopCrippleManagers[counter];
                CreateTopCrippleManager(newLine, _verticalStudFS, topCrippleData.CrippleSettings, topCrippleManager);
            }
            else
            {
                topCrippleManager = CreateTopCrippleManager(newLine, _verticalStudFS, topCrippleData.CrippleSettings);
                jOpening.TopCrippleManagers.Add(
                    topCrippleManager);
            }

            try
            {
                if (topCrippleData.BiggestOpeningInThisVirtualJoin != null
                    && topCrippleData.BiggestOpeningInThisVirtualJoin.TopCrippleStudsManager.UseTrimmerFamilyForTopCripples)
                {
                    // The flag is only ever set to true here and is never cleared, so a reused
                    // manager keeps an earlier true value.
                    topCrippleManager.UseTrimmerFamilyForTopCripples = true;
                }
            }
            catch
            {
                //not important
            }

            // When auto-alignment with studs is off, cripples are either freely aligned to the
            // nearest left stud, or OffsetFromStart spacing is switched to Centered. When it is
            // on, nothing here changes the manager.
            if (!Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value)
            {
                if (Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud)
                {
                    var aligner = new OpeningCripplesFreeAlligner(Frame, _doc);
                    aligner.Allign(topCrippleManager);
                }
                else
                {
                    if (topCrippleManager.SpacingType == CrippleSpacingType.OffsetFromStart)
                        topCrippleManager.SpacingType = CrippleSpacingType.Centered;
                }
            }

            // Placement data is computed from the adjusted length. The special-case lengthening
            // for joined openings may then replace it; if that throws, the unlengthened data is
            // kept.
            placementData = topCrippleManager.GetCripplePlacementData(length, _frame, _doc, null, false);

            try
            {
                placementData = new LengthenCrippleZoneSpecialCaseTopJoinedOpening(_wallFramingManager.Frame,
                        _wallFramingManager.FrameHost.Document)
                    .LengthenTopCrippleZone(topCrippleData, placementData, jOpening, _wallFramingManager, null);
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// Builds one creation record per independent shared header segment, plus one per group of
        /// virtually joined segments. Direct records come first in the returned list, in
        /// SharedSegments order, followed by the grouped ones.
        /// </summary>
        public List<TopCripleCreationData> GetTopCrippleCreationData(JoinedFrameOpening jOpening)
        {
            var topCrippleCreationData = new List<TopCripleCreationData>();

            var withMoreThanOneSharedOpeningsSegments = new List<SharedSegmentAndHeader>();

            foreach (var sharedHeaderSegment in jOpening.HeaderPool.SharedSegments)
            {
                var sharedBetweenMoreThanTwo = false;

                // If no settings are found, the segment is treated as not using a virtual header
                // and gets a direct record.
                var crippleSettings = PickCrippleSettings(sharedHeaderSegment);
                if (crippleSettings != null)
                {
                    sharedBetweenMoreThanTwo = crippleSettings.TopCripplesPlacingByVirtualHeader;
                }

                if (!sharedBetweenMoreThanTwo)
                {
                    // Any exception while building the record drops this segment only; the loop
                    // continues with the next one and nothing is reported.
                    try
                    {
                        var topData = new TopCripleCreationData()
                        {
                            Header = sharedHeaderSegment,
                            SharedSegment = sharedHeaderSegment.SharedSegment,
                            BiggestOpeningInThisVirtualJoin = jOpening.FindBiggestOpening(sharedHeaderSegment
                                .SharedSegment
                                .SharedSegment.SharedBetween),
                            TopTrimmerManagers = jOpening.TopTrimmerManagers?.FindAll(x =>
                                x.AttachedToUid == sharedHeaderSegment.Uid),
                            FinalLine = sharedHeaderSegment.SharedSegment.GetOriginalLine(_frameVectors),
                            ContainedHeaderUids = new List<string>() { sharedHeaderSegment.Uid }
                        };
                        // The first opening in SharedBetween is taken as the left side and the
                        // last as the right. Their positions in OpeningsInJoin are looked up, and
                        // FindIndex gives -1 when the uid is absent.
                        var idxLeft = jOpening.OpeningsInJoin.FindIndex(x =>
                            x.OpeningInfo.OpeningUID ==
                            sharedHeaderSegment.SharedSegment.SharedSegment.SharedBetween.First());
                        var idxRight = jOpening.OpeningsInJoin.FindIndex(x =>
                            x.OpeningInfo.OpeningUID ==
                            sharedHeaderSegment.SharedSegment.SharedSegment.SharedBetween.Last());

                        topData.LeftSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(idxLeft, null, _doc, _frame);
                        topData.RightSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(idxRight, null, _doc, _frame);

                        var biggestOpening =
                            jOpening.FindBiggestOpening(sharedHeaderSegment.SharedSegment.SharedSegment
                                .SharedBetween);
                        // Settings are derived from the biggest of the sharing openings. The
                        // virtual-header flag is forced off so this record is placed on its own
                        // header line.
                        topData.CrippleSettings = FrameOpening.GetCrippleData(biggestOpening.TopCrippleStudsManager);
                        topData.CrippleSettings.TopCripplesPlacingByVirtualHeader = false;
                        topCrippleCreationData.Add(topData);
                    }
                    catch
                    {
                        //skip..
                    }
                }
                else
                {
                    withMoreThanOneSharedOpeningsSegments.Add(sharedHeaderSegment);
                }
            }

            // Segments that asked for virtual-header placement are grouped before records are
            // built; each group produces one record spanning its segments.
            if (withMoreThanOneSharedOpeningsSegments.Any())
            {
                //we will join those candidates in spec. groups
                var forVirtualPlacing = new List<SharedBetweenOpenings<Autodesk.Revit.DB.Line>>();
                foreach (var virtualHeader in withMoreThanOneSharedOpeningsSegments)
                {
                    // Each candidate is wrapped as its segment's profile line plus the uids of the
                    // openings sharing it, which is the input shape the joiner takes.
                    forVirtualPlacing.Add(new SharedBetweenOpenings<Autodesk.Revit.DB.Line>(
                        virtualHeader.SharedSegment.SharedSegment.Segment.ProfileCurve.GetLine(),
                        virtualHeader.SharedSegment.SharedSegment.SharedBetween));
                }

                const double distance = 0;

                // Joins neighbours with zero tolerance along BottomToTop. The loop below reads the
                // same list after this call and treats each entry's SharedBetween as one group's
                // opening set.
                _calculationModel.JoinNeigboursWithTolerance(forVirtualPlacing, distance, _frameVectors.BottomToTop,
                    true, GLOBAL_SETTINGS.StandartHeaderStudType,
                    true, true);

                foreach (var virtualJoined in forVirtualPlacing)
                {
                    var joined = new List<SharedSegmentAndHeader>();
                    foreach (var virtualHeader in withMoreThanOneSharedOpeningsSegments)
                    {
                        // A segment belongs to the group when every one of its openings appears in
                        // the group's opening set. Segments are matched in the order of
                        // withMoreThanOneSharedOpeningsSegments, so joined[0] is the first
                        // matching one.
                        if (virtualHeader.SharedSegment.SharedSegment.SharedBetween.All(x =>
                            virtualJoined.SharedBetween.Contains(x)))
                        {
                            joined.Add(virtualHeader);
                        }
                    }

                    var topData = new TopCripleCreationData()
                    {
                        Header = joined[0],
                        SharedSegment = joined[0].SharedSegment,
                        BiggestOpeningInThisVirtualJoin =
                            jOpening.FindBiggestOpening(virtualJoined.SharedBetween),
                        ContainedHeaderUids = joined.Select(x => x.Uid).ToList()
                    };

                    // A single-segment group is handled like a direct record: its own trimmers,
                    // its own line, and its first and last openings as sides.
                    if (joined.Count == 1)
                    {
                        topData.TopTrimmerManagers = jOpening.TopTrimmerManagers.FindAll(x =>
                            x.AttachedToUid == joined[0].Uid);
                        topData.FinalLine = joined[0].SharedSegment.GetOriginalLine(_frameVectors);
                        //first one is left
                        var idxLeft = jOpening.OpeningsInJoin.FindIndex(x =>
                            x.OpeningInfo.OpeningUID == joined[0].SharedSegment.SharedSegment.SharedBetween.First());
                        //last one is right
                        var idxRight = jOpening.OpeningsInJoin.FindIndex(x =>
                            x.OpeningInfo.OpeningUID == joined[0].SharedSegment.SharedSegment.SharedBetween.Last());

                        topData.LeftSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(idxLeft, null, _doc, _frame);
                        topData.RightSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(idxRight, null, _doc, _frame);
                    }
                    else
                    {
                        // A multi-segment group keeps only two trimmer managers, the first one
                        // attached to the first header and the last one attached to the last
                        // header. This way PrepareForTopCripleCreation's first/last lookups take
                        // the outermost trimmer widths.
                        topData.TopTrimmerManagers = new List<TopTrimmerStudManagerWithCustomBlock>();
                        topData.TopTrimmerManagers.Add(
                            jOpening.TopTrimmerManagers.First(x => x.AttachedToUid == joined[0].Uid));
                        topData.TopTrimmerManagers.Add(
                            jOpening.TopTrimmerManagers.Last(x => x.AttachedToUid == joined.Last().Uid));

                        // The group's line joins the original lines of its first and last segments
                        // about the frame normal, spanning the whole group.
                        topData.FinalLine =
                            LineUtils.JoinLines(
                                joined.First().SharedSegment.GetOriginalLine(_frameVectors),
                                joined.Last().SharedSegment.GetOriginalLine(_frameVectors),
                                _frameVectors.Normal);

                        //first one is left
                        var idxLeft = jOpening.OpeningsInJoin.FindIndex(x =>
                            x.OpeningInfo.OpeningUID ==
                            joined.First().SharedSegment.SharedSegment.SharedBetween.First());
                        //last one is right
                        var idxRight = jOpening.OpeningsInJoin.FindIndex(x =>
                            x.OpeningInfo.OpeningUID ==
                            joined.Last().SharedSegment.SharedSegment.SharedBetween.Last());

                        topData.LeftSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(idxLeft, null, _doc, _frame);
                        topData.RightSide = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(idxRight, null, _doc, _frame);
                    }

                    // Settings are picked from all joined segments. Unlike the direct case,
                    // TopCripplesPlacingByVirtualHeader is not reset here.
                    topData.CrippleSettings = PickCrippleSettings(joined);
                    topCrippleCreationData.Add(topData);
                }
            }

            return topCrippleCreationData;
        }

        /// <summary>
        /// Builds a cripple manager whose only seed is a vertical stud at the start point of
        /// originalHeaderLine. When existing is given, that manager also gets the settings and
        /// left-side curve, but the newly built manager is what is returned.
        /// </summary>
        private CrippleStudManager CreateTopCrippleManager(Autodesk.Revit.DB.Line originalHeaderLine,
            Autodesk.Revit.DB.FamilySymbol crippleFs, JoinedCrippleSettings crippleSettings,
            CrippleStudManager existing = null)
        {
            var start = CurveUtils.GetEndPoint(originalHeaderLine, 0);
            // The seed line runs 2 units straight down from the header line's start point and ends
            // at that point. It serves as both the stud segment and the opening's left-side curve.
            var mmSplitLine = LineUtils.NewLineBound(start + (_frameVectors.BottomToTop.Negate() * 2), start);

            var stud = new VerticalFrameSegment(mmSplitLine, 0, FrameSide.Left, crippleFs);

            // The new manager gets the seed stud in LeftStuds before the default settings for top
            // cripples are applied.
            var cripple = new CrippleStudManager(0);
            cripple.OpeningLeftSideCurve = new ProfileCurve(mmSplitLine, crippleFs);
            cripple.LeftStuds.Segments.Add(stud);

            FrameOpeningSettingsApplyer.ApplyDefaultToTopCrippleManager(cripple, crippleSettings);

            // An existing manager is updated with settings and the left curve only. Its LeftStuds
            // segments are not touched.
            if (existing != null)
            {
                FrameOpeningSettingsApplyer.ApplyDefaultToTopCrippleManager(existing, crippleSettings);
                existing.OpeningLeftSideCurve = new ProfileCurve(mmSplitLine, crippleFs);
            }

            return cripple;
        }
    }
}

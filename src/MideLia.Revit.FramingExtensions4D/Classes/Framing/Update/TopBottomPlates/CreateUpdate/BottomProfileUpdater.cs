/*
 * Updates a frame's bottom plate or bottom pad. It does this by preparing the needed bottom
 * profile model, copying that model into the current one, and then rebuilding beams segment by
 * segment. UpdateBottomSegments runs every step. ApplyOffsets shifts and mitres the needed model
 * first, because the copy step carries that geometry into the current segments. The rebuild step
 * then turns each current segment into beams or removes its beams. The constructor's pad flag
 * fixes the stud type and plate settings. The per-call isBottomPlate argument controls the rest of
 * each run, and static flags on FramingUpdater are toggled while it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Layers;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.UpdateCreate.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using Line = Autodesk.Revit.DB.Line;
using MideLia.Utilities;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;

    /// <summary>
    /// Brings the existing bottom plate or bottom pad segments into line with the needed profile
    /// model and then rebuilds their beams.
    /// </summary>
    public class BottomProfileUpdater
    {
        /// <summary>
        /// The constructor replaces this empty list with the caller's list, which is only handed on
        /// to the ridge node updater.
        /// </summary>
        private readonly List<OrientedXYZBox>
            _openingBoxes = new List<OrientedXYZBox>();

        private readonly TotalFrame _frame;
        private readonly WallFramingManager _frameManager;
        private readonly FramingHost _frameHost;
        /// <summary>
        /// Filtered by GetTJoinSplitsForTopBottomPlateSplitting before it reaches the split
        /// calculation; entries flagged as T-joins with a gap are left out there.
        /// </summary>
        public List<SegmentSplitInfo> _neededTJoinSplits;
        /// <summary>
        /// Passed unchanged to SplitPlateUtilities.CalculateSplits as the plate splits to apply.
        /// </summary>
        public List<SegmentSplitInfo> _neededTopBottomPlateSplits;
        /// <summary>
        /// Supplies RotateBySlope, the uncut-by-opening flag, TotalBeamCount and SideWidth. It is
        /// rebuilt at the start of each UpdateBottomSegments call, so the constructor value only
        /// matters before the first update.
        /// </summary>
        public ProfileSideData _profileSideData;
        /// <summary>
        /// Handed to MitterByParameters when start and end offsets are applied, to get the
        /// outermost flange values.
        /// </summary>
        private readonly Func<bool, ProfileSegment, double> _setMostLeftandRightFlangeCallback;
        /// <summary>
        /// Re-read from the frame host at the start of each update, so offsets use the host's
        /// current LeftToRight direction.
        /// </summary>
        private FrameVectors _frameVectors;
        /// <summary>
        /// Set only for pads; otherwise it keeps the enum's default value. It selects the
        /// BottomPlateUpdater used to rebuild each segment.
        /// </summary>
        private readonly StudType _studType;
        /// <summary>
        /// Its Block value is passed to the split calculation.
        /// </summary>
        private readonly BottomPlateSettings _plateSettings;
        /// <summary>
        /// Overwritten by every UpdateBottomSegments call, independently of the constructor's
        /// isBottomPad. The stud type and plate settings are not changed by it.
        /// </summary>
        private bool _isBottomPlate = true;

        public BottomProfileUpdater(TotalFrame frame, WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes,
            List<SegmentSplitInfo> neededTJoinSplits, List<SegmentSplitInfo> neededTopBottomPlateSplits,
            Func<bool, ProfileSegment, double> setMostLeftandRightFlangeCallback, bool isBottomPad)
        {
            _frame = frame;
            _frameManager = frameManager;
            _frameHost = _frameManager.FrameHost;
            _openingBoxes = openingBoxes;
            _neededTJoinSplits = neededTJoinSplits;
            _neededTopBottomPlateSplits = neededTopBottomPlateSplits;
            _setMostLeftandRightFlangeCallback = setMostLeftandRightFlangeCallback;
            _frameVectors = frameManager.FrameHost.Fv;
            // With isBottomPad true, this reads the pad's side data; otherwise it reads the
            // plate's.
            _profileSideData = TmpProfileSideDataUtils.GetProfileSideData(frame, isBottomPad);
            // Plate settings are the default and are swapped for pad settings just below.
            _plateSettings = _frame.DefaultFrameInfo.BottomPlateSettings;
            if (isBottomPad)
            {
                _studType = StudType.BottomPad;
                _plateSettings = _frame.DefaultFrameInfo.BottomPadSettings;
            }
        }

        /// <summary>
        /// The steps run in a fixed order: offsets, uncut nodes, temporary split beams, profile
        /// update, splits, segment sync, mitre planes, and then beam rebuild. Any exception stops
        /// the rest of the update without being reported.
        /// </summary>
        public void UpdateBottomSegments(BottomProfileModel current, BottomProfileModel neededBottomProfileModel,
            bool addStartEndOffset = false, bool canChangeProfileNodes = false
            , bool calledFromCreateFrame = false, bool isBottomPlate = true, bool isFinalRoundOfUpdate = true)
        {
            try
            {
                // Per-call state is set before any step, because later steps and helper methods
                // read these fields.
                _isBottomPlate = isBottomPlate;
                _frameVectors = _frameHost.Fv;
                // Bottom pads always allow the profile nodes to change.
                if (!_isBottomPlate)
                {
                    canChangeProfileNodes = true;
                }

                // Passing !_isBottomPlate picks pad or plate side data for this run, and the
                // refresh then adjusts the pad offset as its name states.
                _profileSideData = TmpProfileSideDataUtils.RefreshBottomPadOffsetForCurrentItemIfNotRotateBySlope(
                    TmpProfileSideDataUtils.GetProfileSideData(_frame, !_isBottomPlate),
                    null, _frame);

                // With no groups on either side there is nothing to update, so the models and
                // beams are left as they are.
                if (current.LeftSegmentGroup == null && current.RightSegmentGroup == null)
                {
                    return;
                }

                // This flag feeds both the ridge node gate below and the copy from the needed
                // model into the current one.
                var recreateAllBottom =
                    BottomProfileModelUtils.RecreateAllBottom(current, neededBottomProfileModel);

                // The bitwise | binds tighter than &&, so this reads (canChangeProfileNodes |
                // recreateAllBottom) && _isBottomPlate. Ridge nodes are therefore only updated for
                // bottom plates.
                if ((canChangeProfileNodes) | recreateAllBottom && _isBottomPlate)
                {
                    // The ridge beam update is turned off while the profile nodes change and
                    // turned back on afterwards, also when an exception is thrown in between.
                    FramingUpdater.UPDATE_RIDGE_BEAMS = false;
                    try
                    {
                        var bottomRidgesUpdater = new BottomRidgeUpdater(_frameManager, _openingBoxes);
                        // Moves the frame's bottom profile nodes to the needed model's nodes.
                        bottomRidgesUpdater.UpdateProfileNodes(_frame.BottomProfileNodes,
                            neededBottomProfileModel.ProfileNodes);
                    }
                    finally
                    {
                        FramingUpdater.UPDATE_RIDGE_BEAMS = true;
                    }
                }

                // Offsets go onto the needed model before it is copied into the current one, so
                // the rebuilt beams carry them.
                ApplyOffsets(neededBottomProfileModel, addStartEndOffset, _profileSideData.RotateBySlope);

                // Built once and reused for both uncut node passes below.
                var unCutPlateUpdater = new UncutPlateUpdater(_frameHost.Document, _frameHost.Fv,
                    _profileSideData.IsUncutByOpeningPlate());
                unCutPlateUpdater.UpdateUnCutNodes(neededBottomProfileModel, current, _isBottomPlate);

                var bottomCurveCalculator = new BottomProfileInsertLineCalculator(_frameManager);

                // Each needed segment receives TotalBeamCount placeholder beams lying on its
                // first-beam-bottom insert curve. This happens only when calledFromCreateFrame is
                // true.
                var plateSplitUpdater = new PlateSplitUpdater(_profileSideData.TotalBeamCount,
                    (segment) => bottomCurveCalculator.GetBottomSegmentInsertCurve2(segment,
                        PlateInsertLineType.FirstBeamBottom));
                plateSplitUpdater
                    .AddTempFramingBeamsForSplit(neededBottomProfileModel, calledFromCreateFrame);

                BottomProfileModelUtils.UpdateBottomProfileFromNeeded(current, neededBottomProfileModel,
                    canChangeProfileNodes, recreateAllBottom);

                // The uncut node update and the profile update are each run twice. The second pass
                // runs against the profile as it stands after the first.
                unCutPlateUpdater.UpdateUnCutNodes(neededBottomProfileModel, current, _isBottomPlate);

                BottomProfileModelUtils.UpdateBottomProfileFromNeeded(current, neededBottomProfileModel,
                    canChangeProfileNodes, recreateAllBottom);


                var bottomPlateCount = 0;
                var bottomPlateRowCount = 0;
                // The plate count and row count are read only for bottom pads; bottom plates pass
                // 0 for both.
                if (!isBottomPlate)
                {
                    bottomPlateCount = _frame.GetBottomPlateCount();
                    bottomPlateRowCount = _frame.GetBottomPlateRowCount();
                }

                // Splits are worked out on the current model after the copy, so they see the final
                // segment curves and any placeholder beams.
                SplitPlateUtilities.CalculateSplits(_frameHost.Document, current, GetTJoinSplitsForTopBottomPlateSplitting()
                    , _neededTopBottomPlateSplits, bottomPlateCount, bottomPlateRowCount, _plateSettings.Block);

                // The needed segments are matched onto the current ones for each side separately,
                // left first, then right.
                var plateSegmentSyncWithNeeded = new PlateSegmentSyncWithNeeded(_frameHost.Document, canChangeProfileNodes);

                plateSegmentSyncWithNeeded.Sync(current?.LeftSegmentGroup?.Segments, neededBottomProfileModel?.LeftSegmentGroup?.Segments);
                plateSegmentSyncWithNeeded.Sync(current?.RightSegmentGroup?.Segments, neededBottomProfileModel?.RightSegmentGroup?.Segments);

                // Mitre planes are filled on the current groups after syncing. The last argument
                // tells the mitre code whether this is a pad.
                var mitterer = new PlatesEndPointMiter(_frame, _frameHost.Document, null, false);
                mitterer.FillPlanes(current?.LeftSegmentGroup, current?.RightSegmentGroup, !isBottomPlate);

                // UpdatingLeft is a static flag. It is true only while the left segments are
                // rebuilt.
                FramingUpdater.UpdatingLeft = true;
                // Left is rebuilt before right. A failure inside one segment is contained per
                // segment and does not stop the loop.
                UpdateSegments(current.LeftSegmentGroup.Segments);
                FramingUpdater.UpdatingLeft = false;
                UpdateSegments(current.RightSegmentGroup.Segments);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Any exception is swallowed, so a failure here can leave the needed model partly offset.
        /// </summary>
        public void ApplyOffsets(
            BottomProfileModel neededBottomProfileModel, bool addStartEndOffset,
            bool  rotateBySlope)
        {
            try
            {
                // The inner offset is applied whether or not start and end offsets are requested.
                neededBottomProfileModel.UpdateTopBottomInnerOffset(_frameManager, _frameVectors.LeftToRight);

                // Mitres, the slope triangles at the first and last side segments, and the
                // frame-end offsets are applied only when start and end offsets are requested.
                if (addStartEndOffset)
                {
                    // The bottom-to-top vector comes from the frame's common info rather than from
                    // _frameVectors.
                    var btmv = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;

                    // Mitres both needed groups using the tool settings for mitring top and bottom
                    // plates. Null groups reach the call as null segment lists.
                    MitterByParameters.FillMiterByParameterValues(btmv,
                        _frame.GetDefaultFrameInfo().RidgeSettings.IsBottomCornerRidges(),
                        0,
                        _setMostLeftandRightFlangeCallback,
                        _frame, rotateBySlope,
                        neededBottomProfileModel?.LeftSegmentGroup?.Segments,
                        neededBottomProfileModel?.RightSegmentGroup?.Segments,
                        true, _frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value,
                        _frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates);

                    // Applied at the first and the last side segment. An empty SideSegments list
                    // makes First() throw, which the catch below swallows, so no later offset step
                    // runs.
                    WallFramingManager.SetSlopeBottomTriangle(_frame.SideSegments.First(), _frameHost.Document, _frame,
                        _frameManager.NeededTopProfileModel, neededBottomProfileModel, _frameHost.Fv);

                    WallFramingManager.SetSlopeBottomTriangle(_frame.SideSegments.Last(), _frameHost.Document, _frame,
                        _frameManager.NeededTopProfileModel,
                        neededBottomProfileModel, _frameHost.Fv);

                    if (addStartEndOffset)
                    {
                        ApplyFrameEndsOffset(_frame, neededBottomProfileModel.LeftSegmentGroup,
                            neededBottomProfileModel.RightSegmentGroup);
                    }
                }

                // Runs whether or not start and end offsets were requested.
                ShorthenToSide(neededBottomProfileModel);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing unless the global setting is on; then it shortens the needed bottom profile
        /// to the middle of the sides, using the needed top profile as well.
        /// </summary>
        public void ShorthenToSide(BottomProfileModel neededBottomProfileModel)
        {
            if (GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE)
            {
                WallFramingManager.ShortehnBottomToSide(_frameManager.FrameHost.Document,
                    _frameManager.FrameHostProfile,
                    neededBottomProfileModel, _frameManager.NeededTopProfileModel, _frame, _frameManager);
            }
        }

        /// <summary>
        /// Offsets the outermost segments, and their uncut twins, to the frame start and end
        /// planes. The segment nearest each end plane is taken from both groups together.
        /// </summary>
        public void ApplyFrameEndsOffset(TotalFrame frame,
            LeftProfileSegmentGroup<BottomProfileSegment> leftSegmentGroup,
            RightProfileSegmentGroup<BottomProfileSegment> rightSegmentGroup)
        {
            // The outer try wraps two inner tries, so a failure at the left end does not stop the
            // right end from being offset.
            try
            {
                // True when the whole profile is a single segment in one group. The right end is
                // then skipped, because that one segment was already handled from the left.
                var leftRightMostSegmentsHaveCutCorner =
                    leftSegmentGroup?.Segments?.Count == 1 &&
                    rightSegmentGroup?.Segments?.Count == 0 ||

                    leftSegmentGroup?.Segments?.Count == 0 &&
                    rightSegmentGroup?.Segments?.Count == 1;

                // p1 and p2 are the frame start and end points along LeftToRight. The planes below
                // are built through them.
                _frameManager.GetFrameStartEndPointSimple(frame,
                    frame.CommonWallFrameInfo.FrameV.LeftToRight, out var p1, out var p2);
                try
                {
                    var pl = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight, p1);
                    // Both groups are searched together, so the leftmost segment may belong to the
                    // right group.
                    var mostLeftSegment =
                        ProfileSegmentUtils.GetSegmentClosestToPlane(pl, leftSegmentGroup.Segments,
                            rightSegmentGroup.Segments) as BottomProfileSegment;

                    // Ends that are cut by a corner opening keep their geometry.
                    if (mostLeftSegment != null && !CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(mostLeftSegment))
                    {
                        // The left end is offset along StartToEndDirection, and the right end
                        // along EndToStartDirection.
                        CommonPlateUtils.ApplyFrameEndsOffset(mostLeftSegment, mostLeftSegment.ProfileCurve.GetCurve(),
                            FrameSide.Left, pl, leftRightMostSegmentsHaveCutCorner,
                            frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                            _frameVectors.LeftToRight, _frame);

                        // The uncut twin gets the same offset. Its own catch keeps a failure there
                        // from undoing or skipping the main segment's offset.
                        if (mostLeftSegment.UnCutSegment != null)
                        {
                            try
                            {
                                CommonPlateUtils.ApplyFrameEndsOffset(mostLeftSegment.UnCutSegment,
                                    mostLeftSegment.UnCutSegment.ProfileCurve.GetCurve(),
                                    FrameSide.Left, pl, leftRightMostSegmentsHaveCutCorner,
                                    frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                                    _frameVectors.LeftToRight, _frame);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    if (!leftRightMostSegmentsHaveCutCorner)
                    {
                        // This plane uses the same LeftToRight direction through the end point p2.
                        var pl = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight, p2);
                        var mostRightSegment =
                            ProfileSegmentUtils.GetSegmentClosestToPlane(pl, leftSegmentGroup.Segments,
                                rightSegmentGroup.Segments) as BottomProfileSegment;

                        // The non-short-circuit & still calls the corner check when
                        // mostRightSegment is null.
                        if (mostRightSegment != null & !CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(mostRightSegment))
                        {
                            CommonPlateUtils.ApplyFrameEndsOffset(mostRightSegment,
                                mostRightSegment.ProfileCurve.GetCurve(),
                                FrameSide.Right, pl, leftRightMostSegmentsHaveCutCorner,
                                frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ(),
                                _frameVectors.LeftToRight, _frame);

                            if (mostRightSegment.UnCutSegment != null)
                            {
                                try
                                {
                                    CommonPlateUtils.ApplyFrameEndsOffset(mostRightSegment.UnCutSegment,
                                        mostRightSegment.UnCutSegment.ProfileCurve.GetCurve(),
                                        FrameSide.Right, pl, leftRightMostSegmentsHaveCutCorner,
                                        frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ(),
                                        _frameVectors.LeftToRight, _frame);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The caller passes the current group's segment list. Each segment is handled on its own.
        /// </summary>
        private void UpdateSegments(List<BottomProfileSegment> toUpdateSegmentGroup
        )
        {
            foreach (var bottomSegment in toUpdateSegmentGroup)
            {
                UpdateBottom(bottomSegment);
            }
        }

        /// <summary>
        /// Null entries are skipped. The validity check uses the bottom corner ridge setting and
        /// the bottom-to-top vector.
        /// </summary>
        private void UpdateBottom(BottomProfileSegment bottomSegment)
        {
            try
            {
                if (bottomSegment == null)
                {
                    return;
                }

                // A segment that fails the validity check has all its beams removed instead of
                // rebuilt.
                if (FullTopBottomProfileUpdaterBase.TopProfileIsValid(bottomSegment,
                        _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop, _frame.DefaultFrameInfo.RidgeSettings.IsBottomCornerRidges()))
                {
                    UpdateBottomCustom(bottomSegment);
                }
                else
                {
                    bottomSegment.ProfileCurve.RemoveAllBeams(_frameHost.Document);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The updater is chosen from _studType, which is fixed by the constructor, not by the
        /// per-call isBottomPlate flag.
        /// </summary>
        private void UpdateBottomCustom(ProfileSegment bottomSegment)
        {
            try
            {
                BottomPlateUpdater.GetUpdater(_frameManager, _studType).Update(bottomSegment);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reflects the flag set by the latest UpdateBottomSegments call, which starts as true.
        /// </summary>
        private bool IsBottomPad()
        {
            return !_isBottomPlate;
        }

        private List<SegmentSplitInfo> GetTJoinSplitsForTopBottomPlateSplitting()
        {
            // FindAll returns a new list, so the stored T-join splits keep their gap-flagged
            // entries.
            return _neededTJoinSplits.FindAll(tjoin =>
                !tjoin.GetSettingBool(SettingsConstants.SplitReasonIsTJoinWithGap));
        }

        /// <summary>
        /// Reads the side data as last set, either by the constructor or by the latest update.
        /// </summary>
        internal double GetBottomPadSideWidth()
        {
            return _profileSideData.SideWidth;
        }
    }

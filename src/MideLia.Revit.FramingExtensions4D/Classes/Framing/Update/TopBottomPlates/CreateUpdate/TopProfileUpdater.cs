/*
 * Rebuilds the top plate or top cover beams of a wall frame so they match a needed profile model.
 * The constructor picks the mode: plate or cover stud type and settings. Update then does these
 * steps in order. It refreshes side data and may rebuild ridge nodes. It applies offsets to the
 * needed model and adds temporary beams for splitting. It copies the needed model into the current
 * one, then computes splits and syncs segments. It fills miter planes, and finally regenerates the
 * beams of each left segment, then each right one. Static flags on FramingUpdater are toggled
 * around the ridge and left-side steps, and exceptions are caught locally, so a failing step ends
 * its own block without being reported.
 */
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.Extentions;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening.HelperClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Segment;
using MideLia.Revit.FramingExtensions4D.Frame;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Holds one frame's top-profile context; the same instance can be called repeatedly, and each
    /// Update re-reads the host vectors and profile side data.
    /// </summary>
    public class TopProfileUpdater
    {
        /// <summary>
        /// Frame being updated; supplies the plate and cover settings, the ridge settings, the side
        /// segments and the tool settings used by the offset steps.
        /// </summary>
        private readonly TotalFrame _frame;

        private readonly WallFramingManager _frameManager;
        private readonly FramingHost _frameHost;
        private readonly List<OrientedXYZBox> _openingBoxes = new List<OrientedXYZBox>();
        private readonly List<SegmentSplitInfo> _neededTJoinSplits;
        /// <summary>
        /// Split list handed to SplitPlateUtilities.CalculateSplits on every Update, together with
        /// the filtered T-join splits.
        /// </summary>
        public List<SegmentSplitInfo> _neededTopBottomPlateSplits;
        /// <summary>
        /// Set in the constructor and recomputed at the start of each Update; GetTopCoverSideWidth
        /// reads whichever value is current.
        /// </summary>
        private ProfileSideData _profileSideData;
        /// <summary>
        /// Passed unchanged to FillMiterByParameterValues when start/end offsets are requested.
        /// </summary>
        private readonly Func<bool, ProfileSegment, double> _setMostLeftandRightFlangeCallback;
        /// <summary>
        /// Re-read from the host at the start of each Update, so the offsets use the host's current
        /// vectors rather than the ones from construction time.
        /// </summary>
        private FrameVectors _frameVectors;

        /// <summary>
        /// These three fields default to top-plate mode; the constructor switches all three
        /// together when isTopCover is true, and IsTopCover derives its answer from the first.
        /// </summary>
        private readonly bool _isTopPlate = true;
        private readonly StudType _studType = StudType.TopStud;
        private readonly TopPlateSettings _pateSettings;

        /// <summary>
        /// isTopCover fixes the mode for the instance's lifetime, because the mode fields are
        /// readonly.
        /// </summary>
        public TopProfileUpdater(TotalFrame frame, WallFramingManager frameManager
            , List<OrientedXYZBox> openingBoxes
            , List<SegmentSplitInfo> neededTJoinSplits
            , List<SegmentSplitInfo> neededTopBottomPlateSplits
            , Func<bool, ProfileSegment, double> setMostLeftandRightFlangeCallback, bool isTopCover)
        {
            _frame = frame;
            _frameManager = frameManager;
            _frameHost = _frameManager.FrameHost;
            _openingBoxes = openingBoxes;
            _neededTJoinSplits = neededTJoinSplits;
            _neededTopBottomPlateSplits = neededTopBottomPlateSplits;
            _setMostLeftandRightFlangeCallback = setMostLeftandRightFlangeCallback;
            _frameVectors = frameManager.FrameHost.Fv;
            _profileSideData = TmpProfileSideDataUtils.GetProfileSideData(frame, isTopCover);
            _pateSettings = _frame.DefaultFrameInfo.TopPlateSettings;

            if (isTopCover)
            {
                _isTopPlate = false;
                _studType = StudType.TopCover;
                _pateSettings = _frame.DefaultFrameInfo.TopCoverSettings;
            }
        }

        /// <summary>
        /// The isTopPlate parameter is separate from the instance mode. It only controls the plate
        /// counts passed to the split calculation and the last flag given to FillPlanes. With its
        /// default of true, both counts stay 0.
        /// </summary>
        public void Update(TopProfileModel current, TopProfileModel neededBottomProfileModel, bool addStartEndOffset = false, bool canChangeProfileNodes = false, bool calledFromCreateFrame = false, bool isTopPlate = true, bool isFinalRoundOfUpdate = true)
        {
            try
            {
                _frameVectors = _frameHost.Fv;
                // A top cover always behaves as if node changes were allowed, whatever the caller
                // passed.
                if (IsTopCover())
                {
                    canChangeProfileNodes = true;
                }

                _profileSideData = TmpProfileSideDataUtils.RefreshBottomPadOffsetForCurrentItemIfNotRotateBySlope(TmpProfileSideDataUtils.GetProfileSideData(_frame, IsTopCover()), null, _frame);

                // With both segment groups null, nothing is changed.
                if (current.LeftSegmentGroup != null || current.RightSegmentGroup != null)
                {
                    // Recreate reports whether the ridge nodes must be rebuilt; it is combined
                    // with canChangeProfileNodes below.
                    bool ridgesNeedToBeRecreated = TopProfileModelUtils.Recreate(current, neededBottomProfileModel);

                    // Ridge nodes are rebuilt only in top-plate mode; UPDATE_RIDGE_BEAMS is
                    // switched off around the node update and back on after it returns.
                    if ((canChangeProfileNodes || ridgesNeedToBeRecreated) && !IsTopCover())
                    {
                        FramingUpdater.UPDATE_RIDGE_BEAMS = false;
                        TopRidgeUpdater upd = new TopRidgeUpdater(_frameManager, _openingBoxes);
                        upd.UpdateProfileNodes(_frame.TopProfileNodes, neededBottomProfileModel.ProfileNodes);
                        FramingUpdater.UPDATE_RIDGE_BEAMS = true;
                    }

                    // The setting is stored as a negative, so rotation by slope is on unless
                    // DoNotRotateBySlope is set.
                    bool rotateBySlope = !_pateSettings.Settings.DoNotRotateBySlope;

                    // Offsets go into the needed model first, because UpdateTopProfileFromNeeded
                    // later copies that model into current.
                    ApplyOffsets(neededBottomProfileModel, addStartEndOffset, rotateBySlope);

                    TopProfileInsertLineCalculator bottomCurveCalculator = new TopProfileInsertLineCalculator(_frameManager, 0);

                    // The split updater gets the total beam count of the plate block and a
                    // function that maps a segment to its insert curve at the first beam's bottom.
                    PlateSplitUpdater pSplit = new PlateSplitUpdater(_pateSettings.Block.Definition.GetTotalBeamCount(), segment => bottomCurveCalculator.GetTopInsertCurve(segment, PlateInsertLineType.FirstBeamBottom));
                    pSplit.AddTempFramingBeamsForSplit(neededBottomProfileModel, calledFromCreateFrame);

                    TopProfileModelUtils.UpdateTopProfileFromNeeded(current, neededBottomProfileModel, canChangeProfileNodes, ridgesNeedToBeRecreated);

                    int plateCount = 0;
                    int plateRowCount = 0;

                    // Row and plate counts are only looked up when the caller says this is not a
                    // top plate; otherwise 0 is passed for both.
                    if (!isTopPlate)
                    {
                        plateCount = PlateFrameExtensionUtils.GetTopPlateCount(_frame);
                        plateRowCount = PlateFrameExtensionUtils.GetTopPlateRowCount(_frame);
                    }

                    SplitPlateUtilities.CalculateSplits(_frameHost.Document, current.LeftSegmentGroup, current.RightSegmentGroup, GetTJoinSplitsForTopBottomPlateSplitting(),
                        _neededTopBottomPlateSplits, plateCount, plateRowCount, _pateSettings.Block);

                    // Each side is synced separately; a missing group on either model passes null
                    // for that side.
                    PlateSegmentSyncWithNeeded sync = new PlateSegmentSyncWithNeeded(_frameHost.Document, canChangeProfileNodes);

                    sync.Sync(current?.LeftSegmentGroup?.Segments, neededBottomProfileModel?.LeftSegmentGroup?.Segments);
                    sync.Sync(current?.RightSegmentGroup?.Segments, neededBottomProfileModel?.RightSegmentGroup?.Segments);

                    TopPlateEndPointsMiter upd2 = new TopPlateEndPointsMiter(_frame, _frameHost.Document, false);
                    upd2.FillPlanes(current?.LeftSegmentGroup, current?.RightSegmentGroup, !isTopPlate);

                    // The static UpdatingLeft flag is true only while left segments are processed.
                    // Left always runs before right. A missing group is skipped.
                    FramingUpdater.UpdatingLeft = true;
                    if (current.LeftSegmentGroup?.Segments != null)
                        UpdateSegments(current.LeftSegmentGroup.Segments);
                    FramingUpdater.UpdatingLeft = false;
                    if (current.RightSegmentGroup?.Segments != null)
                        UpdateSegments(current.RightSegmentGroup.Segments);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The inner offset is always applied and shortening to the side always runs last. Miters,
        /// slope triangles and frame-end offsets are added only when addStartEndOffset is true.
        /// </summary>
        public void ApplyOffsets(TopProfileModel neededModel, bool addStartEndOffset, bool rotateBySlope)
        {
            try
            {
                TopProfileModelUtils.UpdateTopBottomInnerOffset(neededModel, _frameManager, _frameVectors.LeftToRight);

                if (addStartEndOffset)
                {
                    // The frame's bottom-to-top vector is the receiver of the miter extension,
                    // which fills both segment lists using the ridge, slope-rotation and mitre
                    // tool settings.
                    XYZ uDir = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
                    LeftProfileSegmentGroup<TopProfileSegment> leftSegmentGroupArr = neededModel.LeftSegmentGroup;
                    RightProfileSegmentGroup<TopProfileSegment> secondSegments2 = neededModel.RightSegmentGroup;

                    uDir.FillMiterByParameterValues(_frame.DefaultFrameInfo.RidgeSettings.IsTopCornerRidges(), 0, _setMostLeftandRightFlangeCallback,
                        _frame, rotateBySlope, leftSegmentGroupArr?.Segments, secondSegments2?.Segments, false, _frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value, _frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates);
                    // A separate try, so that an empty SideSegments list (First/Last throw) or a
                    // failed triangle does not stop the frame-end offset and shortening steps.
                    try
                    {
                        WallFramingManager.SetSlopeTopTriangle(_frame.SideSegments.First(), _frame, neededModel, _frameManager.NeededBottomProfileModel, _frameHost.Fv, _frameManager.FrameHost.Document);
                        WallFramingManager.SetSlopeTopTriangle(_frame.SideSegments.Last(), _frame, neededModel, _frameManager.NeededBottomProfileModel, _frameHost.Fv, _frameManager.FrameHost.Document);
                    }
                    catch
                    {
                    }

                    if (addStartEndOffset)
                    {
                        ApplyFrameEndsOffset(_frame, neededModel.LeftSegmentGroup, neededModel.RightSegmentGroup);
                    }
                }

                ShorthenToSide(neededModel);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs only when the global TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE switch is on; otherwise
        /// the needed model is left as is.
        /// </summary>
        public void ShorthenToSide(TopProfileModel needed)
        {
            if (GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE)
                WallFramingManager.ShortehnTopToSide(_frameManager.FrameHost.Document, _frameManager.FrameHostProfile, needed, _frameManager.NeededBottomProfileModel, _frame, _frameManager);
        }

        /// <summary>
        /// Offsets the segment nearest each frame end, and its uncut copy, using a plane through
        /// that end with the frame's left-to-right normal.
        /// </summary>
        public void ApplyFrameEndsOffset(TotalFrame frame, LeftProfileSegmentGroup<TopProfileSegment> leftSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> rightSegmentGroup)
        {
            try
            {
                // True when one side holds exactly one segment and the other side holds none. For
                // example, left with 1 and right with 0 gives true. In that case the start offset
                // gets the flag and the end offset is skipped entirely. A null group makes its
                // side's test false.
                bool tooShortForStartEndOffset = leftSegmentGroup?.Segments?.Count == 1 && rightSegmentGroup != null && rightSegmentGroup.Segments?.Count == 0// Если сегмент только слева
                                                 || leftSegmentGroup != null && leftSegmentGroup.Segments?.Count == 0 && rightSegmentGroup != null && rightSegmentGroup.Segments?.Count == 1; // Если сегмент только справа

                // Frame start and end points are measured along the frame's left-to-right
                // direction.
                _frameManager.GetFrameStartEndPointSimple(frame, frame.CommonWallFrameInfo.FrameV.LeftToRight, out XYZ frameStart, out XYZ frameEnd);

                try
                {
                    Plane startPlane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight, frameStart);
                    // The nearest segment comes from both lists; if it is not a
                    // BottomProfileSegment, the cast gives null and the start is left unchanged.
                    BottomProfileSegment startSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, leftSegmentGroup.Segments, rightSegmentGroup.Segments) as BottomProfileSegment;

                    // Ends already cut by a corner cut-out opening keep their geometry.
                    if (startSegment != null && !CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(startSegment))
                    {
                        // The start side uses the left side tag and the start-to-end direction;
                        // the end block mirrors this with the right side and end-to-start.
                        CommonPlateUtils.ApplyFrameEndsOffset(startSegment, startSegment.ProfileCurve.GetCurve(), FrameSide.Left, startPlane, tooShortForStartEndOffset, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _frameVectors.LeftToRight, _frame);

                        // The uncut copy gets the same offset in its own try, so a failure there
                        // leaves the already offset segment in place.
                        if (startSegment.UnCutSegment != null)
                        {
                            try
                            {
                                CommonPlateUtils.ApplyFrameEndsOffset(startSegment.UnCutSegment, startSegment.UnCutSegment.ProfileCurve.GetCurve(), FrameSide.Left, startPlane, tooShortForStartEndOffset, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _frameVectors.LeftToRight, _frame);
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
                    // Skipped for the single-segment case, so one lone segment is adjusted from
                    // the start side only.
                    if (!tooShortForStartEndOffset)
                    {
                        Plane endPlane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight, frameEnd);
                        BottomProfileSegment endSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(endPlane, leftSegmentGroup.Segments, rightSegmentGroup.Segments) as BottomProfileSegment;

                        if (endSegment != null && !CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(endSegment))
                        {
                            CommonPlateUtils.ApplyFrameEndsOffset(endSegment, endSegment.ProfileCurve.GetCurve(), FrameSide.Right, endPlane, tooShortForStartEndOffset, frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ(), _frameVectors.LeftToRight, _frame);

                            if (endSegment.UnCutSegment != null)
                            {
                                try
                                {
                                    CommonPlateUtils.ApplyFrameEndsOffset(endSegment.UnCutSegment, endSegment.UnCutSegment.ProfileCurve.GetCurve(), FrameSide.Right, endPlane, tooShortForStartEndOffset, frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ(), _frameVectors.LeftToRight, _frame);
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
        /// Segments are regenerated in list order, one at a time.
        /// </summary>
        private void UpdateSegments(List<TopProfileSegment> toUpdateSegmentGroup)
        {
            for (int i = 0; i < toUpdateSegmentGroup.Count; i++)
            {
                UpdateTop(toUpdateSegmentGroup[i]);
            }
        }

        /// <summary>
        /// Valid segments get their beams regenerated. Segments that fail TopProfileIsValid for the
        /// current bottom-to-top direction and ridge setting have all of their beams removed from
        /// the document.
        /// </summary>
        private void UpdateTop(TopProfileSegment segment)
        {
            try
            {
                if (segment != null)
                {
                    if (FullTopBottomProfileUpdaterBase.TopProfileIsValid(segment, _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop, _frame.DefaultFrameInfo.RidgeSettings.IsTopCornerRidges()))
                    {
                        Update(segment);
                    }
                    else
                    {
                        segment.ProfileCurve.RemoveAllBeams(_frameHost.Document);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Chooses the plate updater by the instance's stud type, so plate and cover segments go
        /// through different updaters.
        /// </summary>
        private void Update(ProfileSegment segment)
        {
            try
            {
                TopPlateUpdater.GetUpdater(_frameManager, _studType).Update(segment);
            }
            catch
            {
            }
        }

        private bool IsTopCover()
        {
            return !_isTopPlate;
        }

        /// <summary>
        /// Drops splits marked as a T-join with a gap; FindAll returns a new list, so the stored
        /// list is not modified.
        /// </summary>
        private List<SegmentSplitInfo> GetTJoinSplitsForTopBottomPlateSplitting()
        {
            return _neededTJoinSplits.FindAll(tJoin => !tJoin.GetSettingBool(SettingsConstants.SplitReasonIsTJoinWithGap));
        }

        /// <summary>
        /// Width comes from the side data of the most recent Update, or from the constructor if
        /// Update has not run.
        /// </summary>
        internal double GetTopCoverSideWidth()
        {
            return _profileSideData.SideWidth;
        }
    }
}

/*
 * Creates or updates the top plate or top cover beams that run along one profile segment of a wall
 * frame. GetUpdater builds an instance for a frame manager and stud type, which fixes the custom
 * connection block, the segment validity test and the plate limits. Update gives the segment one
 * framing beam slot per beam of the block and asks a CustomJoinAnalyzer for the items to place.
 * For each item it shifts the segment's center curve, then either updates one whole beam or each
 * of its split pieces, followed by a shared parameter pass. Exceptions in these steps are caught,
 * and the remaining work for that beam or segment is skipped.
 */
using System;
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.BuildInPlaceHelpers;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services;
using MideLia.Utilities;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Settings;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class TopPlateUpdater
    {
        /// <summary>
        /// Block whose definition gives the beam count and the items to place; chosen in the
        /// constructor by stud type.
        /// </summary>
        private readonly CustomConnectionBase _customConnection;
        private readonly Document _doc;
        private readonly FrameVectorBase _fv;
        private readonly TotalFrame _frame;
        private readonly WallFramingManager _frameManager;
        /// <summary>
        /// Decides whether a segment gets plates at all; a segment that fails it has all its beams
        /// removed.
        /// </summary>
        private readonly Predicate<ProfileSegment> _isSegmentValidToCreate;
        /// <summary>
        /// Checks each final insert curve against the horizontal/vertical plate limits; a curve
        /// that fails has its beam removed instead of placed.
        /// </summary>
        private readonly Predicate<Curve> _isSegmentAllowedToCreate;
        /// <summary>
        /// Gates the left/right parameter writes in the split path and in UpdateParameters.
        /// </summary>
        private bool _isFinalRoundOfUpdate;
        private readonly StudType _studType;

        private TopPlateUpdater(WallFramingManager frameManager, StudType studType)
        {
            _studType = studType;
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
            _doc = _frameManager.FrameHost.Document;
            _fv = _frameManager.Frame.CommonWallFrameInfo.FrameV;
            // The top profile check uses the frame's bottom-to-top direction and whether top
            // corner ridges are on.
            _isSegmentValidToCreate =
                seg => FullTopBottomProfileUpdaterBase.TopProfileIsValid(seg,
                    _fv.BottomToTop,
                    _frame.DefaultFrameInfo.RidgeSettings.IsTopCornerRidges());

            _isSegmentAllowedToCreate = HorizontalVerticalPlateLimits.Create(_frame, studType).IsSegmentAllowed;

            _customConnection = _frame.DefaultFrameInfo.TopPlateSettings.Block;
            // TopCover uses the top cover block; every other stud type keeps the top plate block.
            if (studType == StudType.TopCover)
            {
                _customConnection = _frame.DefaultFrameInfo.TopCoverSettings.Block;
            }
        }

        public static TopPlateUpdater GetUpdater(WallFramingManager frameManager, StudType studType)
        {
            return new TopPlateUpdater(frameManager, studType);
        }

        public void Update(ProfileSegment segment)
        {
            try
            {
                if (segment == null)
                {
                    return;
                }

                // Initializes the segment for the block's beam count. The callback adds an empty
                // framing beam to the segment's beam manager, so UpdateCustomInner can index
                // FramingBeams by item position.
                segment.InitializeSegment(_customConnection.Definition.GetTotalBeamCount(), _doc, (seg, index) =>
                {
                    seg.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc);
                });

                if (_isSegmentValidToCreate(segment))
                {
                    // offsetTranslation is the downward shift already applied to the analyzer's
                    // start point. It is added again when moving the center curve, because each
                    // item translation is measured from that shifted start.
                    var itemsToPlace = GetItemsToPlaceV2WithRotateBySlope(segment, out var offsetTranslation);
                    var firstIndex = 0;
                    var firstRow = 0;

                    var centerCurve = segment.ProfileCurve.GetCurve();
                    FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, 
                        centerCurve, 
                        _fv.LeftToRight, 
                        false, 
                        false);

                    // Each analyzed item becomes one beam. The center curve is moved by the common
                    // offset plus the item's X and Y translations, then lengthened to the
                    // segment's planes. The postfix increment gives the first item beam slot 0,
                    // the next slot 1, and so on.
                    foreach (var item in itemsToPlace)
                    {
                        var insertCurve = centerCurve.CreateTransformed(
                            Transform.CreateTranslation(offsetTranslation +
                                                        item.TranslationFromZeroXAxis +
                                                        item.TranslationFromXAxisToYAxis));
                        insertCurve = ProfileInsertLineCalculator.LengthenToPlanes(insertCurve, segment);

                        UpdateCustomInner(segment, insertCurve, firstIndex++, firstIndex, item);
                    }

                    return;
                }

                // Reached only for a segment that fails the validity test; its existing beams are
                // removed.
                segment.ProfileCurve.RemoveAllBeams(_doc);
            }
            catch
            {
                
            }
        }
        
        /// <summary>
        /// Works out the start point, the local Y axis and the size modifiers for the block, then
        /// lets CustomJoinAnalyzer produce one analyzed item per beam to place. The returned
        /// translations are relative to the start point shifted down by the applied top offset,
        /// which is handed back through offsetTranslation.
        /// </summary>
        private List<CustomJoinItemAnalyzed> GetItemsToPlaceV2WithRotateBySlope(ProfileSegment segment, out XYZ offsetTranslation)
        {
            var baseStartPoint = segment.ProfileCurve.GetStartPoint();
            // By default the Y axis lies in the frame plane across the segment: the segment
            // direction crossed with the frame normal.
            var yAxis = segment.ProfileCurve.GetVector().CrossProduct(_fv.Normal);
            var offset = GetOffset(segment);
            // Converts distances measured across the block according to the segment's top
            // rotate-by-slope setting; replaced by identity when the plate follows the host face.
            Func<double, double> calculateRotatedDistanceModifier =
                (double distance) =>
                    BeamCreator.RecalculateBIfNotRotateBySlopeTopPlate(_frame.IsTopRotateBySlope(segment), _fv, segment, distance);

            var beamOffset = WallFramingManager.GetTopPlateAppliedOffset(segment, offset, _frame.IsTopRotateBySlope(segment));
            // When following the host face, Y becomes the face normal and distances are used as
            // given.
            if (PlateShouldRotateBySegmentsFace(segment, _frame))
            {
                yAxis = segment.CurveFacePlane.Plane.Normal;
                calculateRotatedDistanceModifier = (double distance) => distance;
            }

            // A top cover stacks on the opposite side from a top plate, so its Y axis is reversed.
            if (_studType == StudType.TopCover)
            {
                yAxis = yAxis.Negate();
            }
            
            // Moves downward, against bottom-to-top, by the applied top offset.
            offsetTranslation = _fv.BottomToTop.Negate() * beamOffset;
            baseStartPoint += offsetTranslation;
            
            Func<double, double> calculateSymbolSizeY0ModifierLocal = null;

            Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> yAxisSymbolSizeRecalculator = null;

            // dimension0 is the direction used for symbol sizes. It stays the frame normal, with
            // no size modifiers, when the roof slope is zero and the plate rotates by slope.
            var dimension0 = _fv.Normal;

            // With a roof slope, the direction is rotated about the frame's left-to-right axis by
            // that slope. Sizes measured along the frame normal are then converted into the
            // rotated direction.
            if (!segment.RoofSlope.IsZero())
            {
                dimension0 = Transform.CreateRotation(_fv.LeftToRight, segment.RoofSlope).OfVector(dimension0);
                calculateSymbolSizeY0ModifierLocal =
                    (double distance) => PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distance, _fv.Normal, dimension0);
            }
            else if(!_frameManager.Frame.IsTopRotateBySlope(segment))
            {
                // Zero roof slope without rotate-by-slope: sizes are measured vertically, and each
                // symbol's Y placement is recalculated from its vertical size.
                dimension0 = XYZ.BasisZ;

                calculateSymbolSizeY0ModifierLocal =
                    (double distanceInYAxis) =>
                        PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInYAxis, 
                            _frame.CommonWallFrameInfo.FrameV.Normal, 
                            dimension0);
                yAxisSymbolSizeRecalculator = CustomBlockRotateBySlope.YPlaceByZ(yAxis, dimension0);
            }

            var analyzer = new CustomJoinAnalyzer(_customConnection,
                _frameManager,
                calculateRotatedDistanceModifier,
                calculateSymbolSizeY0ModifierLocal);
            // The recalculator is set after construction; it is null unless the vertical case
            // above assigned it.
            analyzer.SetYAxisSymbolSizeRecalculator(yAxisSymbolSizeRecalculator);
            var itemsToPlace = analyzer.AnalyzeEnd(baseStartPoint, yAxis, dimension0);
            return itemsToPlace;
        }
        
        /// <summary>
        /// True only when layers follow the current layer profile, the segment has a face plane
        /// normal, the host-face rotation setting allows top plates, and the global state reports a
        /// floor/roof host. A null segment or a missing plane gives false.
        /// </summary>
        public static bool PlateShouldRotateBySegmentsFace(ProfileSegment segment, TotalFrame frame)
        {
            var settings = frame.CommonWallFrameInfo.ToolsSettings;
            if (settings.FrameLayersByCurrentLayerProfile && segment?.CurveFacePlane?.Plane?.Normal != null)
            {
                if (settings.RotatePlateByHostFace.AllowTopPlate())
                {
                    return GLOBAL_STATE.IsFloorRoof();
                }
            }

            return false;
        }

        private void UpdateCustomInner(ProfileSegment segment,
            Curve insertCurve,
            int beamIndex,
            int rowNumber,
            CustomJoinItemAnalyzed item)
        {
            // Uses the split path only when the slot at beamIndex exists and reports splits;
            // otherwise the whole-beam path runs.
            if (segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams.Count > beamIndex &&
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex]?.HasSplits() == true)
            {
                UpdateSplitCustomInner(segment, insertCurve, beamIndex, rowNumber, item);
            }
            else
            {
                UpdateUnSplitCustomInner(segment, insertCurve, beamIndex, rowNumber, item);
            }
        }

        /// <summary>
        /// Updates one whole beam. A locked beam is left untouched, and a curve outside the plate
        /// limits removes the slot's beams. An existing instance is moved to the new curve and
        /// symbol, and a missing one is created and stored in the slot. The lock check runs first,
        /// so a locked beam stays even outside the limits.
        /// </summary>
        private void UpdateUnSplitCustomInner(ProfileSegment segment,
            Curve insertCurve,
            int beamIndex,
            int rowNumber,
            CustomJoinItemAnalyzed item)
        {
            try
            {
                var familyInstance =
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].GetBeam(_doc) as FamilyInstance;

                if (BeamCreator.IsBeamLocked(familyInstance))
                {
                    return;
                }

                if (!this._isSegmentAllowedToCreate(insertCurve))
                {
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].RemoveAll(_doc);
                    return;
                }
                
                if (familyInstance != null)
                {
                    UtilsWallPlus.AssignLocationCurve(familyInstance, insertCurve, item.Symbol.Symbol,
                        segment.ProfileCurve.FramingBeamsMngr, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                  
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].Tag = "Row" + (rowNumber + 1);
                }
                else
                {
                    // CreateBeam returns null on failure; the null is still wrapped and stored,
                    // and UpdateParameters then does nothing for it.
                    familyInstance = CreateBeam(insertCurve, item.Symbol.Symbol);

                    var framingBeam = new FramingBeam(familyInstance, "") { Tag = "Row" + (rowNumber + 1) };
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex] = framingBeam;
                }

                UpdateParameters(segment, insertCurve, item, familyInstance, false);
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Replaces the whole beam with its split pieces. The unsplit instance is deleted first.
        /// Each piece then gets its part of the insert curve and is checked, moved or created, and
        /// given parameters in turn. Pieces reported as locked are skipped entirely.
        /// </summary>
        private void UpdateSplitCustomInner(ProfileSegment unSplitSegment,
            Curve unSplitInsertCurve,
            int beamIndex,
            int rowNumber,
            CustomJoinItemAnalyzed item)
        {
            try
            {
                var segment = unSplitSegment;
                var unSplitBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].GetBeam(_doc);
                if (unSplitBeam != null)
                {
                    DocumentUtils.DeleteElement(unSplitBeam);
                }

                foreach (var splittedBeam in segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].SplittedBeams)
                {
                    var familyInstance = splittedBeam.GetBeam(_doc) as FamilyInstance;
                    // Read before the piece is reinitialized, and used at the end by
                    // SetSplitParameters.
                    var hasStartSplitInfo = splittedBeam.HasStartSplitInfo();
                    var hasEndSplitInfo = splittedBeam.HasEndSplitInfo();
                    var insertCurve = PlateSplitUpdater.GetSplitInsertCurve(unSplitInsertCurve, splittedBeam);
                    var isLocked = FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(
                        splittedBeam,
                        familyInstance,
                        null,
                        false,
                        out var buildInPlaceParameterAlreadyIsSet);

                    if (!isLocked)
                    {
                        if (!this._isSegmentAllowedToCreate(insertCurve))
                        {
                            splittedBeam.RemoveAll(_doc);
                            continue;
                        }

                        if (familyInstance != null)
                        {
                            UtilsWallPlus.AssignLocationCurve(familyInstance, insertCurve, item.Symbol.Symbol,
                                segment.ProfileCurve.FramingBeamsMngr, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].Tag = "Row" + (rowNumber + 1);
                        }
                        else
                        {
                            familyInstance = CreateBeam(insertCurve, item.Symbol.Symbol);
                            splittedBeam.Tag = "Row" + (rowNumber + 1);
                            splittedBeam.Initalize(familyInstance, "");
                            // A newly created piece is initialized again, so its lock and
                            // build-in-place state refer to the new instance.
                            FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(
                                splittedBeam,
                                familyInstance,
                                null,
                                false,
                                out buildInPlaceParameterAlreadyIsSet);
                        }

                        var slope = BeamCreator.GetSlope(
                            insertCurve.GetVectorOfCurve(),
                            _fv,
                            _frame.IsTopRotateBySlope(unSplitSegment));

                        // Builds a segment for just this piece from the whole curve, the piece
                        // curve and the slope. The piece segment takes the parent's roof slope,
                        // which the later parameter steps read.
                        var newSegment = FullTopBottomProfileUpdaterBase.GetSplitSegmentParameters(unSplitInsertCurve, insertCurve,
                            splittedBeam, unSplitSegment, slope, null);
                        newSegment.RoofSlope = segment.RoofSlope;

                        // Initialized once more with the piece segment and true; the returned flag
                        // tells UpdateParameters whether build-in-place settings are already on
                        // the beam.
                        FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(
                            splittedBeam,
                            familyInstance,
                            newSegment,
                            true,
                            out buildInPlaceParameterAlreadyIsSet);

                        UpdateParameters(
                            newSegment,
                            insertCurve,
                            item,
                            familyInstance,
                            buildInPlaceParameterAlreadyIsSet);

                        if (_isFinalRoundOfUpdate)
                        {
                            PlateUpdateMiscUtils.SetLeftRightParameter(familyInstance, segment, unSplitInsertCurve, splittedBeam);
                        }
                        
                        // The document is regenerated before the gap and split parameters are
                        // applied, so these steps run on the model after the changes above.
                        DocumentRefreshUtils.RegenerateDocument(_doc);
                        FullTopBottomProfileUpdaterBase.ApplyGapInLayerSettings(familyInstance, splittedBeam);
                        FullTopBottomProfileUpdaterBase.SetSplitParameters(familyInstance, slope, hasStartSplitInfo, hasEndSplitInfo);
                    }
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Writes the shared top plate parameters on a placed beam. A null beam is ignored, and any
        /// exception stops the remaining writes.
        /// </summary>
        private void UpdateParameters(ProfileSegment segment,
            Curve insertCurve,
            CustomJoinItemAnalyzed item,
            FamilyInstance beam,
            bool buildInPlaceParameterAlreadyIsSet)
        {
            // Always true here, so the bottom/top flags passed below are false and the attached
            // roof slope is always set.
            var isTopPlate = true;
            if (beam != null)
            {
                try
                {
                    var frame = _frame.GetDefaultFrameInfo();
                    BeamCreator.SetTopBottomPlate(beam, !isTopPlate, _frame);
                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                    BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
                    BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData());

                    PlateRotateUtils.RotateTopBottomPlate(_frameManager, 
                        item.Item.JoinItemDefinition, 
                        beam, _frame.GetCreateBeamData(), 
                        _fv, 
                        isTopPlate);
                    BeamCreator.SetAngle(beam, BeamCreator.GetSlope(
                        insertCurve.GetVectorOfCurve(),
                        _fv,
                        _frame.IsTopRotateBySlope(segment)), 
                        !isTopPlate);
                    
                    if (isTopPlate)
                    {
                        BeamCreator.SetAttachedRoofSlope(beam, segment, _frame);
                    }

                    // The miter is decided from the item, the segment and whether top corner
                    // ridges are on.
                    BeamCreator.MitterByParameter(beam, item, segment, _frame, frame.RidgeSettings.IsTopCornerRidges());
                   
                    // Analytical line lengthening is copied from the segment only when the global
                    // setting is on.
                    if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES)
                    {
                        beam.SetParameterValue(GLOBAL_PARAMETERS.ANALYTICAL_START, segment.LengthenAnalyticalLines0);
                        beam.SetParameterValue(GLOBAL_PARAMETERS.ANALYTICAL_END, segment.LengthenAnalyticalLines1);
                    }

                    if (_isFinalRoundOfUpdate)
                    {
                        PlateUpdateMiscUtils.SetLeftRightParameter(beam, segment);
                    }

                    // Build-in-place settings from the item's definition are applied only when the
                    // split initialization has not set them; the whole-beam path always passes
                    // false.
                    if (!buildInPlaceParameterAlreadyIsSet)
                    {
                        item.Item.JoinItemDefinition.BuildInPlaceSettings.SetTo(beam);
                    }
                    
                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                    // Both brace insert flags are cleared on every top plate.
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                }
                catch
                {
                    
                }
            }
        }

        /// <summary>
        /// Creates the beam on the frame host's level in its document, passing the host's unique
        /// id; any failure returns null.
        /// </summary>
        private FamilyInstance CreateBeam(Curve insertCurve, FamilySymbol symbol)
        {
            try
            {
                var familyInstance = BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId,
                    _frameManager.FrameHost.Document, symbol, _frameManager.FrameHostLevel, insertCurve,
                    _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                return familyInstance;
            }
            catch
            {
                
            }

            return null;
        }

        /// <summary>
        /// Gives the frame's top offset; WallFramingManager.GetTopPlateAppliedOffset turns it into
        /// the applied offset that shifts the start point.
        /// </summary>
        protected virtual double GetOffset(ProfileSegment segment)
        {
            return _frame.GetTopOffset(true);
        }
    }
}

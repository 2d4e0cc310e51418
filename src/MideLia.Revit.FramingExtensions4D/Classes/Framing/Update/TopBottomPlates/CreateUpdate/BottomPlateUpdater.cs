/*
 * Creates, moves or removes the bottom plate or bottom pad members along one wall profile segment,
 * one member per row of the configured custom connection block. Update prepares the segment's beam
 * slots and asks a CustomJoinAnalyzer for the row items placed from a vertically offset start
 * point. For each row it builds an insert curve by translating the profile curve and stretching it
 * to the segment's end planes. Each row then takes a split or an unsplit path that reuses, creates
 * or deletes the family instance and rewrites its parameters. ProfileInsertLineCalculator holds
 * the static end-lengthening and pass-through distance helpers.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.GeometryAnalyzer.Enumerations;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.APITransactions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile.Properties;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.PlatePlusData;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.FullFrameUpdate;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Items;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class BottomPlateUpdater
    {

        /// <summary>
        /// Block whose rows define the plates. It starts as the bottom plate block and is swapped
        /// for the bottom pad block in the constructor when the stud type is BottomPad.
        /// </summary>
        protected CustomConnectionBase _customConnection;
        protected readonly Document cxa;
        protected readonly FrameVectorBase _fv;
        protected readonly TotalFrame _frame;
        protected readonly WallFramingManager _frameManager;
        /// <summary>
        /// Whole-segment test run once in Update; a segment that fails it has all its beams
        /// removed.
        /// </summary>
        protected readonly Predicate<ProfileSegment> _isSegmentValidToCreate;
        /// <summary>
        /// Per-curve test applied after the row offset; a failing curve clears only that row's slot
        /// or that split piece, not the whole segment.
        /// </summary>
        protected Predicate<Curve> _isSegmentAllowedToCreate;
        /// <summary>
        /// Decides which row indices become uncut plates running through an opening instead of
        /// ordinary plates; its count comes from the plate or pad settings picked in the
        /// constructor.
        /// </summary>
        protected UncutPlatesThroughOpeningSettings _uncutPlatesThroughOpeningSettings;
        /// <summary>
        /// Left/right parameters are written only while this is true.
        /// </summary>
        private bool _isFinalRoundOfUpdate;
        private StudType _studType;
        /// <summary>
        /// _frame and _fv are assigned before the lambdas that read them are created, and those
        /// lambdas are evaluated only later when called. Plate settings are the defaults; BottomPad
        /// replaces both the block and the uncut count.
        /// </summary>
        protected BottomPlateUpdater(WallFramingManager frameManager, StudType studType)
        {
            _studType = studType;
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
            cxa = _frameManager.FrameHost.Document;
            _fv = _frameManager.Frame.CommonWallFrameInfo.FrameV;
            _isSegmentValidToCreate = seg =>
                FullTopBottomProfileUpdaterBase.TopProfileIsValid(seg, _fv.BottomToTop, _frame.DefaultFrameInfo.RidgeSettings.IsBottomCornerRidges());
            _isSegmentAllowedToCreate =
                HorizontalVerticalPlateLimits.Create(_frame, studType)
                    .IsSegmentAllowed;
            _uncutPlatesThroughOpeningSettings =
                new UncutPlatesThroughOpeningSettings(_frame.DefaultFrameInfo.BottomPlateSettings.Settings.CountOfUncutPlatesThroughOpening);

            _customConnection = _frame.DefaultFrameInfo.BottomPlateSettings.Block;
            if (studType == StudType.BottomPad)
            {
                _customConnection = _frame.DefaultFrameInfo.BottomPadSettings.Block;
                _uncutPlatesThroughOpeningSettings =
                    new UncutPlatesThroughOpeningSettings(_frame.DefaultFrameInfo.BottomPadSettings.Settings.CountOfUncutPlatesThroughOpening);
            }
        }

        public static BottomPlateUpdater GetUpdater(WallFramingManager frameManager, StudType studType)
        {
            return new BottomPlateUpdater(frameManager, studType);
        }
        /// <summary>
        /// Runs the whole placement for one segment; a null segment does nothing, and any exception
        /// is swallowed so one failing segment leaves the others to be processed.
        /// </summary>
        public void Update(ProfileSegment segment)
        {
            try
            {
                if (segment == null)
                    return;
                // The callback adds an empty framing beam for each index it receives, so the
                // segment has a slot for every beam in the block definition before rows index into
                // FramingBeams.
                ProfileSegmentUtils.InitializeSegment(segment, _customConnection.Definition.GetTotalBeamCount(), cxa,
                                                      (seg, index) => seg.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(cxa));


                if (_isSegmentValidToCreate(segment))
                {
                    
                    Autodesk.Revit.DB.XYZ offsetTranslation;
                    // offsetTranslation is returned as well because the uncut-segment paths need
                    // the same vertical shift when they rebuild their own insert curves.
                    var customJoinItemAnalyzedsForEachRow = GetItemToPlace(segment, out offsetTranslation
                        
                        );
                    int beamIndex = 0;
                    
                    
                    
                    // This curve keeps no vertical offset; the offset and the row's own
                    // translations are added per row in GetInsertCurveFromUnOffsetProfile.
                    var curveOutOfOpening = segment.ProfileCurve.GetCurve();
                    
                    FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, curveOutOfOpening,
                                                                               _fv.LeftToRight, false, false);
                    foreach (var item in customJoinItemAnalyzedsForEachRow)
                    {
                        
                        var insertCurve = GetInsertCurveFromUnOffsetProfile(segment, curveOutOfOpening, offsetTranslation, item);
                        // Arguments are evaluated left to right, so the postfix increment passes
                        // the old value as beamIndex and the new value as rowNumber. For the first
                        // item beamIndex is 0 and rowNumber is 1, so the tag written later is
                        // "Row2".
                        UpdateCustomInner(segment, insertCurve, beamIndex++, beamIndex, item, offsetTranslation);
                    }
                }
                else
                {
                    // An invalid segment keeps no plates: every beam on the profile curve is
                    // removed.
                    segment.ProfileCurve.RemoveAllBeams(cxa);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// The start point is lifted by the bottom offset along BottomToTop, and the rows are laid
        /// out from there in translationDirection. The vertical shift is handed back so callers can
        /// apply it to their curves.
        /// </summary>
        private List<CustomJoinItemAnalyzed> GetItemToPlace(ProfileSegment segment, out XYZ offsetTranslation)
        {

            var startPoint = segment.ProfileCurve.GetStartPoint();
            // For a curve running along +X in a wall whose normal is +Y, X cross Y is +Z, and the
            // negation gives -Z; for a bottom pad this is negated again further down, giving +Z.
            var translationDirection = segment.ProfileCurve.GetVector().CrossProduct(_fv.Normal).Negate();
            // By default, row spacing along the translation direction is recalculated from the
            // segment's slope setting; face-rotated plates below replace this with the identity.
            Func<double, double> getDistanceInXAxisFromDistanceBetweenPlatesRecalcY
                = distance => BeamCreator.RecalculateBIfNotRotateBySlope(_frame.IsBottomRotateBySlope(segment),
                    _fv, segment.ProfileCurve.GetVector(), 
                    distance);
            // When plates follow the host face, rows step along the face plane normal, and the
            // spacing distances are used unchanged.
            if (PlateShouldRotateBySegmentsFace(segment, _frame))
            {
                translationDirection = segment.CurveFacePlane.Plane.Normal;
                getDistanceInXAxisFromDistanceBetweenPlatesRecalcY = distance => distance;
            }
            var offsetAlongWallProfile = GetOffset(segment);


            // The raw offset from GetOffset is adjusted for pocketing before it becomes a
            // translation.
            var offsetAlongWallProfileAfterPocketing = WallFramingManager.GetBottomPlateAppliedOffset(segment, offsetAlongWallProfile, _frame.IsBottomRotateBySlope(segment));
            // This applies after the face override too, so a pad also reverses a face normal.
            if (_studType == StudType.BottomPad)
                translationDirection = translationDirection.Negate();
            // With BottomToTop = (0,0,1) and an adjusted offset of 0.1, offsetTranslation is
            // (0,0,0.1).
            offsetTranslation = _fv.BottomToTop * offsetAlongWallProfileAfterPocketing;
            startPoint += offsetTranslation;

            XYZ yAxis = _fv.Normal;
            Func<double, double> getDistanceInYAxisFromDistanceBetweenPlates = null;
            Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> calculateDistanceToTranslate = null;
            // When the plate is not rotated by slope, the row's Y axis is world Z. Distances given
            // along the wall normal are converted to distances along Z, and symbol sizes are
            // recomputed for that axis. Otherwise both converters stay null and the wall normal is
            // the Y axis.
            if (!_frameManager.Frame.IsBottomRotateBySlope(segment))
            {
                yAxis = XYZ.BasisZ;
                getDistanceInYAxisFromDistanceBetweenPlates =
                    distanceInYAxis => PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInYAxis, _frame.CommonWallFrameInfo.FrameV.Normal, yAxis);
                calculateDistanceToTranslate = CustomBlockRotateBySlope.YPlaceByZ(translationDirection, yAxis);
            }
            CustomJoinAnalyzer analyzer = new CustomJoinAnalyzer(_customConnection, _frameManager,
                                                            getDistanceInXAxisFromDistanceBetweenPlatesRecalcY,
                                                            getDistanceInYAxisFromDistanceBetweenPlates);
            analyzer.SetYAxisSymbolSizeRecalculator(calculateDistanceToTranslate);
            // Returns one analyzed item per row of the block, each with translations from the
            // start point that GetInsertCurveFromUnOffsetProfile later applies.
            var customJoinItemAnalyzedsForEachRow = analyzer.AnalyzeEnd(startPoint, translationDirection, yAxis);
            return customJoinItemAnalyzedsForEachRow;
        }

        /// <summary>
        /// All four conditions must hold. A null segment, face plane, plane or normal makes the
        /// result false rather than throwing, but frame itself is dereferenced directly.
        /// </summary>
        public static bool PlateShouldRotateBySegmentsFace(ProfileSegment segment, TotalFrame frame)
        {
            return frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile &&
                   segment?.CurveFacePlane?.Plane?.Normal != null &&
                   frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace.AllowBottomPlate() &&
                   GLOBAL_STATE.IsFloorRoof();
        }


        /// <summary>
        /// Chooses the path by whether the slot at beamIndex has split pieces; the Count test keeps
        /// the index lookup in range, and a missing slot falls through to the unsplit path.
        /// </summary>
        protected void UpdateCustomInner(ProfileSegment segment, Curve insertCurve, int beamIndex, 
            int rowNumber, CustomJoinItemAnalyzed item, XYZ offsetTranslation
            )
        {
            
            if (segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams.Count > beamIndex
                && segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex]?.HasSplits() == true)
            {
                UpdateSplitCustomInner(segment, insertCurve, beamIndex, rowNumber, item, offsetTranslation);
            }
            else
            {
                UpdateUnSplitCustomInner(segment, insertCurve, beamIndex, rowNumber, item, offsetTranslation);
            }

        }
        /// <summary>
        /// A locked beam is left exactly as it is. Otherwise the row is either cleared, turned into
        /// an uncut plate, or gets an existing beam moved or a new beam created, and then has its
        /// parameters rewritten.
        /// </summary>
        private void UpdateUnSplitCustomInner(ProfileSegment segment, Curve insertCurve, int beamIndex,
            int rowNumber, CustomJoinItemAnalyzed item, XYZ offsetTranslation
            )
        {
            try
            {
                
                FamilyInstance beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].GetBeam(cxa) as FamilyInstance;
                if (BeamCreator.IsBeamLocked(beam))
                {
                    return;
                }

                // Only this row's slot is emptied; other rows of the same segment continue.
                if (!_isSegmentAllowedToCreate(insertCurve))
                {
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].RemoveAll(cxa);
                    return;
                }

                
                // The regular beam for this row is deleted. When the segment asks for it, the row
                // is placed on the uncut segment instead, with its insert curve rebuilt from the
                // uncut segment's own profile.
                if (_uncutPlatesThroughOpeningSettings.IsUncutByOpeningPlate(beamIndex, segment))
                {
                    MideLia.ElementUtils.DocumentUtils.DeleteElement(beam);
                    if (segment.PlaceUncutSegment)
                    {
                        _uncutPlatesThroughOpeningSettings.InitializeBottomUncut(segment, cxa);
                        var uncutInsertCurve = GetInsertCurveFromUnOffsetProfile(segment.UnCutSegment, offsetTranslation, item);
                        // The recursive call runs the split/unsplit choice again against the uncut
                        // segment's slot at the same index.
                        UpdateCustomInner(segment.UnCutSegment, uncutInsertCurve, beamIndex, rowNumber, item, offsetTranslation);
                    }
                    return;
                }

                // A plate that is not uncut must not leave an earlier uncut sub-plate behind for
                // this row.
                _uncutPlatesThroughOpeningSettings.IfExistsDeleteUncutSegmentSubPlate(segment, beamIndex, cxa);

                
                // An existing beam is moved onto the new curve and keeps its identity. Otherwise a
                // new beam is created and wrapped in a fresh FramingBeam that replaces the slot.
                if (beam != null)
                {
                    UtilsWallPlus.AssignLocationCurve(beam, insertCurve, item.Symbol.Symbol,
                                                      segment.ProfileCurve.FramingBeamsMngr,
                        _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].Tag = "Row" + (rowNumber + 1);
                }
                else
                {
                    // CreateBeam returns null on failure; UpdateParameters then skips a null beam.
                    beam = CreateBeam(insertCurve, item.Symbol.Symbol);
                    FramingBeam framingBeam = new FramingBeam(beam, "") { Tag = "Row" + (rowNumber + 1) };
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex] = framingBeam;
                }
                
                // false because no build-in-place values have been written on the unsplit path
                // yet.
                UpdateParameters(segment, insertCurve, item, beam, false);
            }
            catch
            {
            }
        }
        /// <summary>
        /// The whole-row beam is deleted, and each split piece gets its own share of the row's
        /// insert curve. Locked pieces are skipped.
        /// </summary>
        private void UpdateSplitCustomInner(ProfileSegment unSplitSegment, Curve unSplitInsertCurve, int beamIndex,
            int rowNumber, CustomJoinItemAnalyzed item, XYZ offsetTranslation
            )
        {
            try
            {
                var seg = unSplitSegment;
                var beamWithoutSplits = seg.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].GetBeam(cxa);
                if (beamWithoutSplits != null)
                {
                    MideLia.ElementUtils.DocumentUtils.DeleteElement(beamWithoutSplits);
                }

                foreach (var beamSplit in seg.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].SplittedBeams)
                {
                    var beam = beamSplit.GetBeam(cxa) as FamilyInstance;
                    var startPieceSplit = beamSplit.HasStartSplitInfo();
                    var endPieceSplit = beamSplit.HasEndSplitInfo();

                    // Derives this piece's curve from the full row curve and the piece's split
                    // data.
                    var insertCurve = PlateSplitUpdater.GetSplitInsertCurve(unSplitInsertCurve, beamSplit);
                    // Returns whether the piece's position is locked. It also reports whether the
                    // build-in-place parameter has already been set, which is later used to avoid
                    // overwriting it.
                    var linePositionLocked =
                        FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(beamSplit, beam, null, false, out bool buildInPlaceParameterIsAlreadySet);
                    if (!linePositionLocked)
                    {
                        if (!_isSegmentAllowedToCreate(insertCurve))
                        {
                            beamSplit.RemoveAll(cxa);
                            continue;
                        }
                        
                        if (_uncutPlatesThroughOpeningSettings.IsUncutByOpeningPlate(beamIndex, seg))
                        {
                            MideLia.ElementUtils.DocumentUtils.DeleteElement(beam);
                            if (seg.PlaceUncutSegment)
                            {
                                _uncutPlatesThroughOpeningSettings.InitializeBottomUncut(seg, cxa);
                                var uncutInsertCurve = GetInsertCurveFromUnOffsetProfile(seg.UnCutSegment, offsetTranslation, item);
                                UpdateCustomInner(seg.UnCutSegment, uncutInsertCurve, beamIndex, rowNumber, item, offsetTranslation);
                            }

                            // This return leaves the whole loop, so later split pieces of this row
                            // are not visited.
                            return;
                        }

                        _uncutPlatesThroughOpeningSettings.IfExistsDeleteUncutSegmentSubPlate(seg, beamIndex, cxa);

                       
                        if (beam != null)
                        {
                            UtilsWallPlus.AssignLocationCurve(beam, insertCurve, item.Symbol.Symbol,
                                                              seg.ProfileCurve.FramingBeamsMngr,
                                                              _frameManager.Frame.CommonWallFrameInfo.ToolsSettings
                                                                           .DissallowJoins.Value);
                            // On reuse the row tag goes on the parent slot, while a newly created
                            // piece gets the tag on beamSplit itself.
                            seg.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].Tag = "Row" + (rowNumber + 1);
                        }
                        else
                        {
                            beam = CreateBeam(insertCurve, item.Symbol.Symbol);
                            beamSplit.Tag = "Row" + (rowNumber + 1);
                            beamSplit.Initalize(beam, "");
                            // Run right after creation so the new instance is bound to the piece.
                            // The call after the slope is computed repeats it with the split
                            // segment parameters.
                            FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(beamSplit, beam, null, false, out buildInPlaceParameterIsAlreadySet);
                        }

                        // The slope comes from this piece's own curve direction, so pieces of a
                        // polyline row can differ.
                        var slope = BeamCreator.GetSlope(VectorUtils.GetVectorOfCurve(insertCurve), _fv, _frame.IsBottomRotateBySlope(seg));
                        var splitSegment
                            = FullTopBottomProfileUpdaterBase.GetSplitSegmentParameters(unSplitInsertCurve, insertCurve, beamSplit, seg, slope);
                        
                        FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(beamSplit, beam, splitSegment, true, out buildInPlaceParameterIsAlreadySet);
                        // splitSegment carries the piece's parameters, so mitering and analytical
                        // lengthening act on the piece rather than the whole segment.
                        UpdateParameters(splitSegment, insertCurve, item, beam, buildInPlaceParameterIsAlreadySet);
                        if (_isFinalRoundOfUpdate)
                        {
                            PlateUpdateMiscUtils.SetLeftRightParameter(beam, seg, unSplitInsertCurve, beamSplit);
                        }

                        // Revit regeneration brings the model up to date with the edits above
                        // before gap-in-layer and split parameters are applied to the beam.
                        MideLia.ElementUtils.DocumentRefreshUtils.RegenerateDocument(cxa);
                        FullTopBottomProfileUpdaterBase.ApplyGapInLayerSettings(beam, beamSplit);
                        FullTopBottomProfileUpdaterBase.SetSplitParameters(beam, slope, startPieceSplit, endPieceSplit);
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Writes all plate parameters in a fixed order: rotation from the join item definition
        /// comes before the slope angle and mitering. A null beam is skipped, and a failure partway
        /// leaves the parameters written so far.
        /// </summary>
        private void UpdateParameters(ProfileSegment segment, Curve insertCurve, CustomJoinItemAnalyzed item, FamilyInstance beam,
            bool buildInPlaceParameterIsAlreadySet)
        {
            if (beam != null)
            {
                try
                {
                    DefaultFrameInfo d = _frame.GetDefaultFrameInfo();
                    BeamCreator.SetTopBottomPlate(beam, true, _frame);
                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                    BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
                    BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData());
                    PlateRotateUtils.RotateTopBottomPlate(_frameManager, item.Item.JoinItemDefinition, beam, _frame.GetCreateBeamData(), _fv, isTop: false);
                    
                    BeamCreator.SetAngle(beam, BeamCreator.GetSlope(VectorUtils.GetVectorOfCurve(insertCurve), _fv, _frame.IsBottomRotateBySlope(segment)));
                    BeamCreator.MitterByParameter(beam, item, segment, _frame, d.RidgeSettings.IsBottomCornerRidges());
                    // Analytical start/end lengthening values are copied from the segment only
                    // when the global setting is on.
                    if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ANALYTICAL_START, segment.LengthenAnalyticalLines0);
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ANALYTICAL_END, segment.LengthenAnalyticalLines1);
                    }

                    // Split pieces may already carry build-in-place values from
                    // InitSplitBeamGetIsLockedPosition; those are not overwritten.
                    if (!buildInPlaceParameterIsAlreadySet)
                    {
                        item.Item.JoinItemDefinition.BuildInPlaceSettings.SetTo(beam);
                    }

                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);

                    // Both brace insert flags are cleared on every updated bottom plate.
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                    UpdateParametersSpecificToBottomPlateOnly(segment, beam, item);
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Hook for steps that apply only to bottom plates; runs last, after the common parameters.
        /// </summary>
        protected virtual void UpdateParametersSpecificToBottomPlateOnly(ProfileSegment segment, FamilyInstance beam,
            CustomJoinItemAnalyzed item
            
            )
        {

            if (_isFinalRoundOfUpdate)
            {
                PlateUpdateMiscUtils.SetLeftRightParameter(beam, segment);
            }

            FlipBottomPlateBeams(beam);
        }
        /// <summary>
        /// Moves the profile curve by the vertical offset plus the row's X and Y translations, then
        /// stretches or trims its ends to the segment's left/right planes.
        /// </summary>
        public Curve GetInsertCurveFromUnOffsetProfile(ProfileSegment segment, Curve originalUnOffsetCurve, XYZ offsetTranslation, CustomJoinItemAnalyzed item)
        {
            var insertCurve = originalUnOffsetCurve.CreateTransformed(Transform.CreateTranslation(offsetTranslation + item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis));
            insertCurve = ProfileInsertLineCalculator.LengthenToPlanes(insertCurve, segment);
            return insertCurve;
        }
        /// <summary>
        /// Rebuilds an insert curve from another segment's profile (used for uncut segments),
        /// applying wall-side offsets before the same translation and lengthening.
        /// </summary>
        private Curve GetInsertCurveFromUnOffsetProfile(ProfileSegment segment, XYZ offsetTranslation, CustomJoinItemAnalyzed item)
        {
            var insertCurve = segment.ProfileCurve.GetCurve();
            FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, insertCurve,
                                                                               _fv.LeftToRight, false, false);
            return GetInsertCurveFromUnOffsetProfile(segment, insertCurve, offsetTranslation, item);
        }

        /// <summary>
        /// Returns null instead of throwing, so callers must accept a missing beam.
        /// </summary>
        private FamilyInstance CreateBeam(Curve insertCurve, FamilySymbol symbol)
        {
            try
            {
                FamilyInstance beam = BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(),
                                             _frameManager.FrameHost.UniqueId,
                                             _frameManager.FrameHost.Document, symbol,
                                             _frameManager.FrameHostLevel, insertCurve, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value, false);
                return beam;
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Makes FacingFlipped match the setting. None unflips a flipped beam, and Flip flips an
        /// unflipped one. Beams that cannot flip, and any other rotate type, are left unchanged; a
        /// second call changes nothing.
        /// </summary>
        private void FlipBottomPlateBeams(FamilyInstance beam)
        {
            switch (_frame.CommonWallFrameInfo.ToolsSettings.BottomPlateRotateType)
            {
                case RightSideRotateType.None:
                    if (beam.FacingFlipped && beam.CanFlipFacing)
                        beam.flipFacing();
                    break;
                case RightSideRotateType.Flip:
                    if (!beam.FacingFlipped && beam.CanFlipFacing)
                        beam.flipFacing();
                    break;
            }
        }
        

        /// <summary>
        /// The default uses the frame's bottom offset; subclasses can supply a different offset per
        /// segment.
        /// </summary>
        protected virtual double GetOffset(ProfileSegment segment)
        {
            return _frame.GetBottomOffset(true);
        }
    }

    

    /// <summary>
    /// Each LengthenToPlanes overload funnels into one of two implementations. A null segment
    /// passes null lengthens, which leaves the curve unchanged.
    /// </summary>
    public static class ProfileInsertLineCalculator
    {
        public static Curve LengthenToPlanes(Curve insertCurve, ProfileSegment segment)
        {
            return LengthenToPlanes(insertCurve, segment?.LeftLengthen, segment?.RightLengthen);
        }
        public static Curve LengthenToPlanes(Curve insertCurve, HorizontalFrameSegment segment)
        {
            return LengthenToPlanes(insertCurve, segment?.LeftLengthen, segment?.RightLengthen);
        }
        public static Curve LengthenToPlanes(Curve insertCurve, HorizontalFrameSegment segment, XYZ startOrigin, XYZ endOrigin)
        {
            return LengthenToPlanes(insertCurve, segment?.LeftLengthen, segment?.RightLengthen, startOrigin, endOrigin);
        }
        /// <summary>
        /// Arcs are never changed. A straight curve has its end point moved to the right plane and
        /// its start point moved to the left plane, each only when that plane exists and the
        /// unbounded line crosses it; the result is a new bound line.
        /// </summary>
        public static Curve LengthenToPlanes(Curve insertCurve, EndLengthen leftLengthen, EndLengthen rightLengthen)
        {
            try
            {
                if (!(insertCurve is Arc))
                {
                    if (leftLengthen != null ||
                        rightLengthen != null)
                    {
                        var uS = CurveUtils.MakeUnbound(insertCurve); //this allows end of curve to extend past end point

                        // The right end is done first and keeps the start. The left step then
                        // reads the updated end point, so both ends can move in one call.
                        if (rightLengthen?.Plane != null)
                        {
                            var intersection = IntersectionUtils.CurvePlaneIntersection(uS, rightLengthen.Plane);
                            if (intersection != null)
                                insertCurve = LineUtils.NewLineBound(insertCurve.GetEndPoint(0), intersection);
                        }



                        if (leftLengthen?.Plane != null)
                        {
                            var intersection = IntersectionUtils.CurvePlaneIntersection(uS, leftLengthen.Plane);
                            if (intersection != null)
                                insertCurve = LineUtils.NewLineBound(intersection, insertCurve.GetEndPoint(1));
                        }
                    }
                }
            }
            catch
            {
            }
            // On an exception, the curve is returned as far as it had been changed, possibly with
            // only the right end moved.
            return insertCurve;


        }
        /// <summary>
        /// Same as the overload above, except each plane keeps the normal of the given lengthen but
        /// passes through the supplied origin: startOrigin for the left end, endOrigin for the
        /// right end.
        /// </summary>
        public static Curve LengthenToPlanes(Curve insertCurve, EndLengthen leftLengthen, EndLengthen rightLengthen, 
            XYZ startOrigin, XYZ endOrigin)
        {
            try
            {
                if (!(insertCurve is Arc))
                {
                    if (leftLengthen != null ||
                        rightLengthen != null)
                    {
                        var uS = CurveUtils.MakeUnbound(insertCurve); //this allows end of curve to extend past end point

                        if (rightLengthen?.Plane != null)
                        {
                            var intersection = IntersectionUtils.CurvePlaneIntersection(uS, Plane.CreateByNormalAndOrigin(rightLengthen.Plane.Normal, endOrigin));
                            if (intersection != null)
                                insertCurve = LineUtils.NewLineBound(insertCurve.GetEndPoint(0), intersection);
                        }



                        if (leftLengthen?.Plane != null)
                        {
                            var intersection = IntersectionUtils.CurvePlaneIntersection(uS, Plane.CreateByNormalAndOrigin(leftLengthen.Plane.Normal, startOrigin));
                            if (intersection != null)
                                insertCurve = LineUtils.NewLineBound(intersection, insertCurve.GetEndPoint(1));
                        }
                    }
                }
            }
            catch
            {
            }
            return insertCurve;


        }

        /// <summary>
        /// Distance from the join end to the middle of the last element a plate can pass through,
        /// plus the block's first item spacing; the flange value is discarded.
        /// </summary>
        public static double GetToLastConnectableMidPoint(TotalFrame frame, Document doc, 
            CustomConnectionBase block)
        {
            double val = 0;
            return GetToLastConnectableMidPoint(frame, doc, block, out val);
        }
        /// <summary>
        /// Returns only the flange of the element that stops the pass-through; 0 when the analysis
        /// fails.
        /// </summary>
        public static double GetLastConnectableElementFlange(TotalFrame frame, Document doc, 
            CustomConnectionBase block)
        {
            double val = 0;
            GetToLastConnectableMidPoint(frame, doc, block, out val);
            return val;
        }
        /// <summary>
        /// The analysis runs in a fixed local frame with X along BasisX and Y along BasisY, using
        /// the frame's current layer width. For a pass-through of 0.25 and a first spacing of 0.05,
        /// the result is 0.3; any exception gives 0 for both the result and the flange.
        /// </summary>
        private static double GetToLastConnectableMidPoint(TotalFrame frame, Document doc, 
            CustomConnectionBase block, out double flangeOfElementThatStopsPassThrough)
        {
            flangeOfElementThatStopsPassThrough = 0;
            try
            { 
            var jn = new CustomJoinDimensionAnalyzer(block, frame.GetCurrentLayerWidth(), doc);
            var y = jn.GetPassThroughFromJoinEnd(XYZ.BasisX, XYZ.BasisY, out flangeOfElementThatStopsPassThrough, out _);
            var o = y + block.GetFirstItemSpacing();
            return o;
            }
            catch
            {
            }
            return 0;
        }
    }
}

/*
 * Builds and refreshes the framing beams of a header or sill at an opening, on top of the
 * bottom-plate updater it derives from. Update first builds the needed profile for the opening and
 * lets an optional callback lengthen its end segments. It then applies miter values, and Sync
 * matches the frame's existing segments to that profile. Each segment that does not run
 * bottom-to-top is then framed: its start point is shifted by a subclass offset, custom join items
 * are analyzed from there, and each item fills or empties its own beam slot. Subclasses set the
 * connection type, flags, offsets and axis.
 */
using MideLia.Common;
using MideLia.Geometry;
using MideLia.Geometry.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class ComplexHeaderSillBase : BottomPlateUpdater
    {
        /// <summary>
        /// The opening being framed; subclasses read its header or sill settings and offsets.
        /// </summary>
        protected readonly FrameOpening FOpening;
        protected readonly Autodesk.Revit.DB.Document _doc;
        protected readonly FrameDatumPlane DatumPlane;
        protected readonly DataClasses.TotalFrame Frame;
        /// <summary>
        /// Defaults for both flags; each subclass constructor overwrites them before any update
        /// runs.
        /// </summary>
        protected Boolean _rotateBySlope = true;
        /// <summary>
        /// True selects the header path (top of the opening profile), false the sill path; it is
        /// also passed as isStart when filling miter values.
        /// </summary>
        protected Boolean _isHeader = true;

        /// <summary>
        /// The base is set up as a bottom-stud updater. Every segment is allowed to be created, and
        /// uncut-plate settings are built with 0.
        /// </summary>
        protected ComplexHeaderSillBase(FrameOpening fOpening, WallFramingManager frameManager) : base(frameManager, Mark.StudType.BottomStud)
        {
            this.FOpening = fOpening;
            Frame = frameManager.Frame;
            _doc = frameManager.FrameHost.Document;
            DatumPlane = frameManager.DatumPlane;
            _isSegmentAllowedToCreate = (x) => true;
            _uncutPlatesThroughOpeningSettings = new UncutPlatesThroughOpeningSettings(0);
        }

        /// <summary>
        /// Sync must run before the loop so the frame's segments already match the needed profile
        /// when beams are created. Any exception, including a null frame or segment list reaching
        /// the foreach, ends the whole update silently.
        /// </summary>
        public void Update(OpeningHeaderFrame openingHeaderFrame, ProfileCurveModel openingInfoProfileOfOpening, Action<DataClasses.Profile.BottomProfileModel> addSideOffset,
            RidgeBlock crippleRidgeBlock)
        {
            try
            {
                DataClasses.Profile.BottomProfileModel neededModel = GetHeaderProfileModel(openingInfoProfileOfOpening, addSideOffset, crippleRidgeBlock);
                Sync(neededModel, openingHeaderFrame);

                foreach (DataClasses.BottomProfileSegment headerSegment in
                         openingHeaderFrame?.Segments?.Segments)
                {
                    UpdateSegment(headerSegment);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Segments that run parallel to the datum plane's bottom-to-top direction have all their
        /// beams removed. In the lengthened-cripple special case, IsVerticalCreateRidges returns
        /// false, so every segment is framed.
        /// </summary>
        private void UpdateSegment(DataClasses.BottomProfileSegment segment)
        {
            try
            {
                if (segment == null) return;
                Boolean isVertical = !IsVerticalCreateRidges(segment);
                if (isVertical)
                {
                    Update(segment);
                }
                else
                {
                    segment.ProfileCurve.RemoveAllBeams(_doc);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Reserves one empty framing-beam slot per beam in the custom connection, then maps each
        /// analyzed join item to a slot in order. If the segment is invalid, or any step throws,
        /// the slots are left as they stand or cleared.
        /// </summary>
        private void Update(ProfileSegment segment)
        {
            try
            {
                if (segment == null) return;
                ProfileSegmentUtils.InitializeSegment(segment, _customConnection.Definition.GetTotalBeamCount(), _doc, (seg, index) =>
                {
                    seg.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc);
                });

                var validToCreate = _isSegmentValidToCreate(segment);
                if (validToCreate)
                {
                    // The start point is moved by offsetPerp along the x axis. For example, an
                    // offset of 0.5 with an x axis of (0,0,1) raises the start by 0.5, and the
                    // same vector is handed to each item's insert curve.
                    var ptStart = segment.ProfileCurve.GetStartPoint();
                    var xAxis = GetXAxis(segment);
                    var offsetPerp = GetOffsetPerpendicularToSegment(segment);
                    var offsetVector = xAxis * offsetPerp;
                    ptStart = ptStart + offsetVector;
                    // Passed to the join analyzer so it can recompute a distance using the segment
                    // direction, the face and the rotate-by-slope flag.
                    Func<double, double> recalculateB = (distance) =>
                    {
                        return BeamCreator.RecalculateBIfNotRotateBySlope(_rotateBySlope, _fv, segment.ProfileCurve.GetVector(), distance);
                    };
                    var customJointAnalyzer = new CustomJoinAnalyzer(_customConnection, _frameManager, recalculateB);
                    var joinsAnalyzed = customJointAnalyzer.AnalyzeEnd(ptStart, xAxis, _fv.Normal);
                    int index = 0;
                    var unOffsetSrcCurve = segment.ProfileCurve.GetCurve();

                    foreach (var item in joinsAnalyzed)
                    {
                        // The insert curve is cut from the profile curve without the offset, and
                        // offsetVector is applied inside that call.
                        var cutCurve = GetInsertCurveFromUnOffsetProfile(segment,unOffsetSrcCurve, offsetVector, item);

                        // The cast yields null if the cut curve is not a Line; the overlay manager
                        // decides whether this header or sill piece may be placed with that symbol
                        // and facing.
                        Boolean canAdd = OpeningUpdater.OverlayManagerSingelton.CanAddSillHeader((cutCurve as Autodesk.Revit.DB.Line),item.Symbol.Symbol, GetDesiredFacingOrientation(item),false);
                        
                        if (canAdd)
                        {
                            // Arguments are evaluated left to right, so with index 2 the call
                            // receives 2 and then 3, and the next item uses slot 3.
                            UpdateCustomInner(segment, cutCurve, index++, index, item, offsetVector);
                        }
                        else
                        {
                            try
                            {
                                // A refused item still consumes its slot, whose beams are removed;
                                // an index past the reserved slots throws and is ignored.
                                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index++].RemoveAll(_doc);
                            }
                            catch
                            {
                                //
                            }
                            
                        }

                    }
                }
                else
                {
                    segment.ProfileCurve.RemoveAllBeams(_doc);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The negated cross product of the segment direction and the face normal gives the side
        /// the start point is offset toward.
        /// </summary>
        protected virtual Autodesk.Revit.DB.XYZ GetXAxis(ProfileSegment segment)
        {
            var vec = segment.ProfileCurve.GetVector();
            
            var crossRes = vec.CrossProduct(_fv.Normal);
            return crossRes.Negate();
        }

        /// <summary>
        /// Zero here, so the start point stays on the profile unless a subclass supplies an offset.
        /// </summary>
        protected virtual double GetOffsetPerpendicularToSegment(ProfileSegment segment)
        {
            return 0;
        }

        /// <summary>
        /// Items marked Rotate90 face along the datum plane normal; all others, including items
        /// whose definition cannot be read, face bottom-to-top.
        /// </summary>
        private Autodesk.Revit.DB.XYZ GetDesiredFacingOrientation(CustomJoinItemAnalyzed item)
        {
            try
            {
                if (item.Item.JoinItemDefinition.Rotate90)
                {
                    return DatumPlane.Normal;
                }
            }
            catch
            {
            }

            return DatumPlane.BottomToTop;
        }

        private DataClasses.Profile.BottomProfileModel GetHeaderProfileModel(ProfileCurveModel openingInfoProfileOfOpening, Action<DataClasses.Profile.BottomProfileModel> addSideOffset,
            RidgeBlock crippleRidgeBlock)
        {
            // The calculator gets no profile-specific inputs beyond the datum plane, frame and
            // host. It is set not to split around the center, so the whole profile lands in
            // LeftSegmentGroup, which the rest of this class reads.
            BottomProfileModelCalculator calc = new BottomProfileModelCalculator(DatumPlane, null, Frame,
                    DatumPlane.FrameHost, 0,null)
            { UseCenterAnSplitToLeftRightSegmnetGroups = false }
                ;

            // The flag passed is _isHeader: the header follows the top of the opening profile, the
            // sill its bottom.
            DataClasses.Profile.BottomProfileModel neededModel = calc.GetBottomProfileModel(openingInfoProfileOfOpening, null, null, null, 0, _isHeader,
                   _rotateBySlope, crippleRidgeBlock, true);

            // The callback, for example AddOpeningLeftAndRightSideOffsets, runs before the miters
            // are filled so the miters see the lengthened ends.
            if (addSideOffset != null)
            {
                addSideOffset(neededModel);
            }

            bool isTopOrBottomPlate = true;

            // Roofs always apply miters regardless of the wall tool setting.
            var mitterModelAppyToWall = Frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value;
            if (GLOBAL_STATE.IsRoof())
            {
                mitterModelAppyToWall = true;
            }

            MitterByParameters.FillMiterByParameterValues(isStart: _isHeader, topToBottomVector: DatumPlane.BottomToTop, isTop: isTopOrBottomPlate, offset: 0, getSideOffset: (isStart, segment) => 0,
                frame: Frame, useWallRotation: _rotateBySlope, segments: neededModel.LeftSegmentGroup?.Segments,
                siblingSegments: new List<DataClasses.BottomProfileSegment>(),
                mitterModelAppyToWall: mitterModelAppyToWall,
                mittersAppyOnTwoSegmentsEnd: Frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates);
            return neededModel;
        }

        /// <summary>
        /// The miter values are filled again on the needed segments before syncing.
        /// PlateSegmentSyncWithNeeded then reconciles the frame's current segments with them.
        /// Nothing happens if the model or its left group is null.
        /// </summary>
        private void Sync(DataClasses.Profile.BottomProfileModel neededModel, OpeningHeaderFrame openingHeaderFrame)
        {
            if (neededModel?.LeftSegmentGroup != null)
            {
                bool isTopOrBottomPlate = true;
                bool isMitterApplyToWall = Frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value || GLOBAL_STATE.IsRoof();
                MitterByParameters.FillMiterByParameterValues
                    (isStart: _isHeader, topToBottomVector: DatumPlane.BottomToTop, isTop: isTopOrBottomPlate, offset: 0, getSideOffset: (isStart, segment) => 0,
                        frame: Frame, useWallRotation: _rotateBySlope, segments: neededModel.LeftSegmentGroup?.Segments,
                        siblingSegments: new List<DataClasses.BottomProfileSegment>(),
                        mitterModelAppyToWall: isMitterApplyToWall,
                        mittersAppyOnTwoSegmentsEnd: Frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates);
                PlateSegmentSyncWithNeeded plateSegmentSynch = new PlateSegmentSyncWithNeeded(_doc, true);
                plateSegmentSynch.Sync(openingHeaderFrame?.Segments?.Segments, neededModel?.LeftSegmentGroup?.Segments);
            }
        }

        public void AddOpeningLeftAndRightSideOffsets(DataClasses.Profile.BottomProfileModel neededModel) //include left and right
        {
            AddOpeningLeftSideOffsets(neededModel);
            AddOpeningRightSideOffsets(neededModel);
        }

        /// <summary>
        /// Cuts the last segment with a plane whose normal is along the datum plane's left-to-right
        /// direction, so only the left-to-right position of the cut point matters. That point lies
        /// at the right end of the opening's top line, moved along the segment by the right
        /// lengthening converted from a left-to-right distance. Last throws on an empty group, and
        /// a null left group also throws.
        /// </summary>
        public void AddOpeningRightSideOffsets(DataClasses.Profile.BottomProfileModel neededModel)
        {
            var rightOffset = GetRightSideLengthen();
            var seg = neededModel.LeftSegmentGroup.Segments.Last();
            if (seg != null)
            {
                var vectorSeg = seg.ProfileCurve.GetVector();
                var topSegCenterPt = FOpening.OpeningInfo.GetTopLine(DatumPlane).GetEndPoint(1) + vectorSeg * rightOffset.ConvertDistanceInSrcVectorToDistanceInDestVector(DatumPlane.LeftToRight, vectorSeg);
                var plane = PlaneUtils.NewPlane(DatumPlane.LeftToRight.Negate(), topSegCenterPt);
                ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, seg, false, true);
            }
        }

        /// <summary>
        /// Mirror of the right side: it cuts the first segment at the top line's start point, moved
        /// backward along the segment by the left lengthening.
        /// </summary>
        public void AddOpeningLeftSideOffsets(DataClasses.Profile.BottomProfileModel neededModel)
        {
            var leftOffset = GetLeftSideLengthen();
            var seg = neededModel.LeftSegmentGroup.Segments.First();
            if (seg != null)
            {
                var vectorSeg = seg.ProfileCurve.GetVector();
                var topSegCenterPt = FOpening.OpeningInfo.GetTopLine(DatumPlane).GetEndPoint(0) - vectorSeg * leftOffset.ConvertDistanceInSrcVectorToDistanceInDestVector(DatumPlane.LeftToRight, vectorSeg);
                var plane = PlaneUtils.NewPlane(DatumPlane.LeftToRight.Negate(), topSegCenterPt);
                ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, seg, false, true);
            }
        }

        /// <summary>
        /// Both lengthenings are zero here, so the cuts fall exactly at the opening's top-line ends
        /// unless a subclass supplies side offsets.
        /// </summary>
        protected virtual double GetRightSideLengthen()
        {
            return 0;
        }

        protected virtual double GetLeftSideLengthen()
        {
            return 0;
        }


        /// <summary>
        /// The lengthened-cripple special case overrides the collinearity test and returns false.
        /// </summary>
        public Boolean IsVerticalCreateRidges(DataClasses.BottomProfileSegment bottomSegment)
        {
            if (LengthenCrippleZoneSpecialCase.IsSpecialCase(FOpening, Frame))
                return false;
            return VectorUtils.IsCollinearVectors(DatumPlane.BottomToTop, bottomSegment.ProfileCurve.GetVector());
        }

        /// <summary>
        /// called without offsets.
        /// </summary>
        public Autodesk.Revit.DB.Curve GetFirsItemInsertCurve(ProfileSegment segment)
        {
            // Analyzes the joins from the raw start point with no perpendicular offset and no
            // distance recalculation, then returns the first item's cut curve.
            try
            {
                var customJointAnalyzer = new CustomJoinAnalyzer(_customConnection, _frameManager, null);
                var ptStart = segment.ProfileCurve.GetStartPoint();
                var xAxis = GetXAxis(segment);
                var joinsAnalyzed = customJointAnalyzer.AnalyzeEnd(ptStart, xAxis, _fv.Normal);
                var unOffsetSrcCurve = segment.ProfileCurve.GetCurve();

                var itemAnalyzed = joinsAnalyzed?.FirstOrDefault();
                if (itemAnalyzed != null)
                {
                    var cutCurve = GetInsertCurveFromUnOffsetProfile(segment, unOffsetSrcCurve, Autodesk.Revit.DB.XYZ.Zero, itemAnalyzed);
                    return cutCurve;
                }
            }
            catch
            {
            }
            #region Fallback

            // Reached when there is no analyzed item or the analysis throws. A null segment or
            // profile curve gives null; otherwise the whole profile curve is returned.
            if (segment == null) return null;
            var profCurve = segment.ProfileCurve;
            if (profCurve == null) return null;
            return profCurve.GetCurve();

            #endregion
           
        }
    }
}

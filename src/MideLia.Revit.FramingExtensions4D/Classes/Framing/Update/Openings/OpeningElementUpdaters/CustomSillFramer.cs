/*
 * Builds or updates the framing beams of a custom sill along the bottom segment of a frame
 * opening. CreateUpdateOpeningSill checks that the segment's profile curve is a straight line,
 * sizes the segment's beams to the custom definition, and gets the lengthened start and end points
 * and the side connection data from GetSillEndPoints. CreateUpdateCustomSill then places one beam
 * per member that the CustomJoinAnalyzer returns, each shifted off the lengthened line.
 * GetSillLine runs the same end-point calculation with fresh OpeningOffsets to produce just the
 * sill line, or it returns the raw profile line for a shared sill.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using System;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public class CustomSillFramer : SillUpdaterBase
    {
        public CustomSillFramer(WallFramingManager wallFramingManager) : base(wallFramingManager){}

        /// <summary>
        /// Does nothing unless the opening has a sill whose bottom segment has a profile curve. A
        /// curved or non-line profile deletes the sill framing instead of framing it.
        /// </summary>
        public void CreateUpdateOpeningSill(FrameOpening fOpening, OpeningOffsets offsetInfo)
        {
            if (fOpening != null && fOpening.HasSills() && fOpening.OpeningSill.BottomSegment.ProfileCurve != null)
            {
                var segment = fOpening.OpeningSill.BottomSegment;

                if (segment != null)
                {
                    var line = segment.ProfileCurve?.GetCurve() as Line;

                    if (line == null)
                    {
                        // Removing the sill here keeps old members from staying on a profile that
                        // the straight-line placement below cannot handle.
                        FrameDeleter.Delete(fOpening.OpeningSill, _wallFramingManager.FrameHost.Document);
                        return;
                    }

                    var customSill         = fOpening.OpeningSettings.CustomSillType;

                    // Runs with the definition's total beam count before CreateUpdateCustomSill
                    // reads the segment's framing beams by index, one index per placed member.
                    UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, customSill.Definition.GetTotalBeamCount(), _wallFramingManager.FrameHost.Document);

                    HorOpeningElementConnectionData leftConnectionData;
                    HorOpeningElementConnectionData rightConnectionData;

                    XYZ startLengthened;
                    XYZ endLengthened;
                    var frameBottomToTopVector = GetSillEndPoints(fOpening, offsetInfo, segment, _wallFramingManager.Frame, _wallFramingManager.FrameHost.Document, out leftConnectionData, out rightConnectionData, out startLengthened, out endLengthened);

                    // The push vector given to the analyzer is the negated sill bottom-to-top
                    // vector, so members are laid out downward from the lengthened sill line.
                    CreateUpdateCustomSill(customSill, startLengthened, frameBottomToTopVector.Negate(), endLengthened, segment, frameBottomToTopVector, leftConnectionData, rightConnectionData, fOpening.OpeningInfo.OpeningUID, false, fOpening);
                }
            }
        }

        /// <summary>
        /// Places each member from the custom definition between startLengthened and endLengthened,
        /// each offset by its own translation. totalCounter picks the segment's beam slot for each
        /// member in analyzer order, so the slot a member reuses depends on that order.
        /// </summary>
        public void CreateUpdateCustomSill(CustomConnectionBase customSill, XYZ startLengthened, XYZ pushVector, XYZ endLengthened,
                                           FrameOpeningSegment segment, XYZ frameBottomToTopVector, HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData, string openingUid, bool isJoinedSill,
                                           FrameOpening fOpening = null)
        {
            int    totalCounter = 0;
            XYZ    startPointUsed = startLengthened;

            // Only shaft-like sills that move vertically get their member distances recalculated
            // through the opening sill. Without an opening, or for any other sill, the distance
            // passes through unchanged.
            Func<double, double> middlePointDistanceModifier = distanceInXAxis =>
            {
                if (fOpening?.IsSillShaftLikeAndMoveVertically() ?? false)
                {
                    distanceInXAxis = fOpening.OpeningSill.GetRecalculatedIfNeeded(distanceInXAxis, true);
                }

                return distanceInXAxis;
            };

            var customJoinAnalyzer = new CustomJoinAnalyzer(customSill, _wallFramingManager, middlePointDistanceModifier);

            var middleSymbols = customJoinAnalyzer.AnalyzeEnd(startPointUsed, pushVector, _wallFramingManager.Frame.CommonWallFrameInfo.FrameV.Normal);

            foreach (var symbol in middleSymbols)
            {
                XYZ pushToTop = symbol.TranslationFromZeroXAxis;
                // Rescales the member's X-axis translation onto the frame's top-to-bottom
                // direction, so the vertical drop follows the frame and not the sloped sill
                // direction. The first assignment is replaced here.
                pushToTop = _wallFramingManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate() *  PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(symbol.TranslationFromZeroXAxis.GetLength(), symbol.TranslationFromZeroXAxis.Normalize(), _wallFramingManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate());

                // Start and end get the same two translations, so every member stays parallel to
                // the lengthened sill line and keeps its length.
                XYZ start = startLengthened.Add(pushToTop).Add(symbol.TranslationFromXAxisToYAxis);
                XYZ end   = endLengthened.Add(pushToTop).Add(symbol.TranslationFromXAxisToYAxis);
                           
                Line insertCurve = LineUtils.NewLineBound(start, end);

                XYZ manuallyDirectionToSidesNormal = XYZ.Zero;
                var tag = "";
                // Members turned 90 degrees get the tag "SillX1" and a side normal taken from
                // their Y-axis translation direction. The others pass an empty tag and a zero
                // vector.
                if (symbol.Item.JoinItemDefinition.Rotate90)
                {
                    tag = "SillX1";
                    manuallyDirectionToSidesNormal = symbol.TranslationFromXAxisToYAxis.Normalize();
                }

                var beam = CreateUpdateSillBeam(segment, totalCounter, insertCurve, symbol.Symbol, frameBottomToTopVector, leftConnectionData, rightConnectionData, symbol.Item.JoinItemDefinition.Rotate180, openingUid, isJoinedSill, symbol.Item.JoinItemDefinition.Rotate90, tag, manuallyDirectionToSidesNormal, symbol.Item.JoinItemDefinition.ExtendEnds);

                CustomJoinUpdaterUtils.SetRowParameter(beam, symbol);

                BeamCreator.SetRotatedParametersSpecialCase180(beam, symbol);

                totalCounter++;
            }

            // Runs once after all members are placed, for the whole segment.
            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _wallFramingManager.FrameHost.Document, customSill);
        }
        
        /// <summary>
        /// Returns the bottom to top vector of the sill line.
        /// </summary>
        private static XYZ GetSillEndPoints(FrameOpening fOpening,
                                            OpeningOffsets offsetInfo,
                                            FrameOpeningSegment segment,
                                            TotalFrame frame,
                                            Document doc,
                                            out HorOpeningElementConnectionData leftConnectionData,
                                            out HorOpeningElementConnectionData rightConnectionData,
                                            out XYZ startLengthened,
                                            out XYZ endLengthened)
        {
            // The caller must make sure the profile curve is a Line, because a null line throws on
            // the next use of its direction.
            var line = segment.ProfileCurve?.GetCurve() as Line;
            var fv = frame.CommonWallFrameInfo.FrameV;
            var leftToRight = fv.LeftToRight;
            var bottomToTop = fv.BottomToTop;

            leftToRight = line.Direction;
            // The sill's own up vector is perpendicular to its line within the frame plane. It is
            // flipped when needed so that it points to the same side as the frame's bottom-to-top
            // vector.
            bottomToTop = line.Direction.CrossProduct(fv.Normal);

            if (!VectorUtils.IsVectorPointingToSide(bottomToTop, fv.BottomToTop, 0))
            {
                bottomToTop = bottomToTop.Negate();
            }

            // The bottom offset is converted between the frame's and the sill's up directions,
            // then applied downward along the frame's top-to-bottom direction.
            XYZ offsetBottomTop = fv.BottomToTop.Negate() *
                                  PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(offsetInfo.BottomOffset, fv.BottomToTop, bottomToTop);

            leftConnectionData  = HeaderStartEndDataSetter.GetSideOffsetForSillLeft(fOpening, doc, frame);
            rightConnectionData = HeaderStartEndDataSetter.GetSideOffsetForSillRight(fOpening, doc, frame);

            // The left offset pushes the start backward along the sill direction and the right
            // offset pushes the end forward. For example, a sill from (0,0) to (4,0) with
            // converted offsets of 0.5 and 0.25 becomes (-0.5,0) to (4.25,0), before the bottom
            // offset is added.
            XYZ leftSideOffset  =  leftToRight.Negate() * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(leftConnectionData.FinalOffset, fv.LeftToRight, leftToRight);
            XYZ rightSideOffset =  leftToRight * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(rightConnectionData.FinalOffset, fv.LeftToRight, leftToRight);
            
            startLengthened = segment.ProfileCurve.GetStartPoint().Add(leftSideOffset).Add(offsetBottomTop);
            endLengthened   = segment.ProfileCurve.GetEndPoint().Add(rightSideOffset).Add(offsetBottomTop);

            return bottomToTop;
        }

        /// <summary>
        /// Returns the lengthened sill line, computed with a default-constructed OpeningOffsets, so
        /// any bottom offset comes from that object's defaults. Any exception during the
        /// calculation gives null.
        /// </summary>
        public static Line GetSillLine(FrameOpening fOpening, TotalFrame frame, Document doc)
        {
            try
            {
                if (fOpening != null && fOpening.HasSills() && fOpening.OpeningSill.BottomSegment.ProfileCurve != null)
                {
                    OpeningOffsets offsetInfo = new OpeningOffsets();

                    var segment = fOpening.OpeningSill.BottomSegment;

                    if (segment != null)
                    {
                        GetSillEndPoints(fOpening, offsetInfo, segment, frame, doc, out HorOpeningElementConnectionData leftConnectionDat, out HorOpeningElementConnectionData rightConnectionData, out XYZ startLengthened, out XYZ endLengthened);

                        return LineUtils.NewLineBound(startLengthened, endLengthened);
                    }
                }
            } 
            catch{}

            return null;
        }

        /// <summary>
        /// Returns the unlengthened bottom profile line of a shared sill. Any failure, including a
        /// missing sill or segment, gives null.
        /// </summary>
        public static Line GetSillLine(SharedSegmentAndSill openingSill)
        {
            try
            {
                return openingSill.Sill.BottomSegment.ProfileCurve.GetLine();
            }
            catch{}

            return null;
        }
    }
}

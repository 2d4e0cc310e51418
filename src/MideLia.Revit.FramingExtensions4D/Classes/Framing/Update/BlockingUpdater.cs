/*
 * Places noggings between framing members along one row line of a frame. The public TryAddNogging
 * builds an unbound line through the measuring point, pushes it onto the datum plane and hands it
 * to the core overload. The core overload intersects that line with the frame profile, drops
 * coincident duplicate hits and treats each pair of neighbouring hits as one candidate bay. For
 * each bay, GetNoggingLines builds centre, bottom and top lines, and the opening, length and
 * stud-range helpers decide whether the piece is kept, moved or dropped. Kept pieces get end
 * angles from GetAngle and end cuts from CalculateCutHeightAndAngles, while number and rowNumber
 * are threaded through ref.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.Extentions.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Utilities;
using MideLia.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Framing;
using MideLia.GeometryAnalyzer.Analyze.Sloped;
using MideLia.GeometryAnalyzer.Scan.Base;
using MideLia.GeometryAnalyzer.ValueObjects;

using XYZ = Autodesk.Revit.DB.XYZ;

using Plane = Autodesk.Revit.DB.Plane;



namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Every member is static; apart from the constant, the only shared state is the public
    /// DIAGONAL_NOGGINGS switch. All placement work flows through the two TryAddNogging overloads,
    /// and the width and slope helpers can also be called on their own.
    /// </summary>
    public class BlockingUpdater
    {
        /// <summary>
        /// Read by GetAngle on every call. Because it is public, static and writable, changing it
        /// switches the angle method for all later noggings of every frame.
        /// </summary>
        public static bool DIAGONAL_NOGGINGS = true;

        /// <summary>
        /// Tolerance passed to the bounding-plane checks in CheckIfCanCross and SchortenToStud.
        /// Some calls pass it positive and others negated, so the two kinds of check use offsets of
        /// the same size but opposite sign.
        /// </summary>
        private const double StudBoundsTolerance = 0.0492125984;

        /// <summary>
        /// Core worker for one row. number and rowNumber are advanced in place, and neededNoggings
        /// receives the kept pieces. Every exception is swallowed, so a failure keeps whatever was
        /// added before it. intersectionLine must already lie on the datum plane. currentP and
        /// maxMeasuringPoint gate the whole row through tspPlane, and currentP also seeds the
        /// alternating offset. externalNoggingLeftToRightDirection, when given, replaces
        /// arrayDirection for the side-line offsets and the cut directions, but not for the gating
        /// check.
        /// </summary>
        public static void TryAddNogging(FrameDatumPlane datumPlane, FramePolygon framePolygon,
            double spacing, Document doc, NoggingInfo noggingInfo, XYZ neededCurveDirection,
            List<OrientedXYZBox> openingBoxes,List<OrientedXYZBox> openingBoxesRealHeight,
            CalculatedOutterProfile calculated, List<HorizontalFrameSegment> neededNoggings, double blockingB,
            XYZ arrayDirection, Plane tspPlane, XYZ maxMeasuringPoint, ref int number,
            TotalFrame frame, double minLengthOfNogging, FrameAsCurveModel frameCurveModel,
            CalculatedOutterProfile calculatedForCrossTopBottomToStudCheck,
            Curve intersectionLine, XYZ currentP, bool isHorizontalNoggings,
            bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening,
            XYZ frameBottomToTopDirection, ref int rowNumber
            ,
            ArrayNoggingsLimits arrayLimits = null,
            bool allowOnMaxPoint = false,
            MideLia.WorkshopDrawings.Model.TwoBoundingPlanes bouningRangeOfValidShorthenToStud = null,
            XYZ externalNoggingLeftToRightDirection = null
            )
        {
            try
            {

                // Keeps rowNumber from growing more than once per call, and only lets it grow when
                // at least one piece is actually built.
                bool isrowAdded = false;


                // The dedup pass below compares only neighbouring entries, so it relies on
                // coincident hits sitting next to each other in this list.
                var intersections = calculated.GetIntersections(intersectionLine, true, neededCurveDirection, datumPlane);

                try
                {

                    // The loop walks from the end so that RemoveAt never shifts an index still to
                    // be visited. When two neighbours share a point, the one backed by an element
                    // survives. If the later one lacks an element, it is removed at once. If the
                    // earlier one lacks it, its index is stored here and removed on the next step.
                    // Twins that both have an element, or both lack one, are both kept.
                    int prevDuplicate = -1;

                    for (int i = intersections.Count - 1; i > 0; i--)
                    {
                        if (prevDuplicate == i || intersections[i].Point.IsTwoPointsEqual(intersections[i - 1].Point))
                        {
                            // Index i was marked on the step before as the element-less twin of an
                            // element-backed point. It is dropped whether or not it also coincides
                            // with the point before it.
                            if (prevDuplicate == i)//i got removed earther
                            {
                                intersections.RemoveAt(i);
                                prevDuplicate = -1;
                            }
                            else if (intersections[i].HasElement == false && intersections[i - 1].HasElement == true)
                            {
                                intersections.RemoveAt(i);
                            }
                            else if (intersections[i].HasElement == true && intersections[i - 1].HasElement == false)
                            {
                                prevDuplicate = i - 1;
                            }
                        }
                    }

                    // The loop stops at i = 1, so a mark left on index 0 has to be handled here.
                    // Errors in this pass are swallowed, and the list is then used as it stands.
                    if (prevDuplicate == 0)
                    {
                        intersections.RemoveAt(0);
                        prevDuplicate = -1;
                    }


                }
                catch
                {

                }

              
                // Alternation flag shared by all bays of the row. It flips at the top of every
                // pass of the inner loop, including the extra passes that continue causes, so the
                // first pass sees false, the second true, and so on. On the true passes
                // GetNoggingLines shifts the piece when UseAlternatingOffset is on.
                bool skippedSoNeededNextIteration = true;

                // Each pair (pointCounter, pointCounter + 1) is one bay, so with fewer than two
                // hits no bay is tried. LethThroughIfLessThenHalfIntersectsOpening can raise
                // pointCounter through ref, and that also skips the bay in this for loop.
                for (var pointCounter = 0; pointCounter < intersections.Count - 1; pointCounter++)
                {

                    var current = intersections[pointCounter];
                    bool missLastTakeNext = false;
                    // In normal flow this loop runs once per bay, because every path ends in
                    // break. Only the continue after a successful run-on re-enters it, keeping
                    // current and re-reading next as the hit after the skipped one. An index past
                    // the list end throws, and the catch turns that into break.
                    while (true)
                    {
                        // Computed before any test from the hit count and the bay index. It
                        // decides only whether the finished segment is added to neededNoggings,
                        // not whether number advances.
                        bool checkBayCount = BayCountManager.CheckBayCount(frame, noggingInfo, intersections.Count, pointCounter);

                        skippedSoNeededNextIteration = !skippedSoNeededNextIteration;

                        // The row is placed only when the vector that GetVectorOnPlane derives
                        // from currentP and maxMeasuringPoint on tspPlane equals arrayDirection,
                        // or, with allowOnMaxPoint, is zero. Nothing in this test depends on the
                        // bay, so a failed check ends every bay of the row the same way.
                        XYZ currentPrePlaced = VectorUtils.GetVectorOnPlane(currentP, maxMeasuringPoint, tspPlane);


                        // Direction for the half-width offsets used in the cut calculations below.
                        // It makes the same choice that GetNoggingLines makes internally.
                        var nogggingAliqnementFinalDirection = arrayDirection;
                        if (externalNoggingLeftToRightDirection != null)
                        {
                            nogggingAliqnementFinalDirection = externalNoggingLeftToRightDirection;
                        }

                        if ( !currentPrePlaced.IsAlmostEqualTo(arrayDirection) &&
                             (allowOnMaxPoint == false || !currentPrePlaced.IsAlmostEqualTo(XYZ.Zero))
                             
                             
                             )
                        {
                          
                            break;
                        }

                        try
                        {
                            var next = intersections[pointCounter + 1];

                            // Checks the bay against the polygon using CrossTopBottomToStud. A
                            // failed check jumps to the break after this block, so the bay gets no
                            // piece and uses no number.
                            if (NoggingsUpdater.IsNoggingBetweenSegmentsValid(current, next, noggingInfo.CrossTopBottomToStud,
                                framePolygon, doc, datumPlane))
                            {

                                Curve nogggingCenterLine, noggingBottomLine, noggingTopLine;
                                GetNoggingLines(out nogggingCenterLine, out noggingBottomLine, out noggingTopLine,
                                    isHorizontalNoggings, datumPlane, noggingInfo, neededCurveDirection,
                                    blockingB, arrayDirection,
                                    skippedSoNeededNextIteration, current, next, currentP,
                                    externalNoggingLeftToRightDirection);


                                // Null only on the alternating path, when the offset line misses
                                // current.C or next.C. The bay is then left empty without any
                                // further check.
                                if (nogggingCenterLine != null)
                                {
                                    nogggingCenterLine.MakeCurveGoDirection(neededCurveDirection);

                                    // A second validity check, this time of the built centre and
                                    // bottom lines against the frame curve model. Failure ends the
                                    // bay.
                                    bool skip = !NoggingsUpdater.IsNoggingBetweenSegmentsValid(frameCurveModel,
                                        nogggingCenterLine,
                                        noggingBottomLine, doc);

                                    if (skip) break;


                                    // Sets skip through ref and reports whether the centre touches
                                    // an opening. missLastTakeNext is true only on a re-entered
                                    // pass, and it makes the helper test the side lines against
                                    // openingBoxes instead of the real-height boxes.
                                    bool IsOpeningAttached_OR_IntersectsOpening = CenterIntersectsOpeningBoxes
                                        (
                                            doc, openingBoxes,openingBoxesRealHeight,nogggingCenterLine,
                                            noggingBottomLine,
                                            missLastTakeNext,
                                            noggingTopLine, current, next, ref skip,
                                            frame.CommonWallFrameInfo.FrameV,
                                            tryToLengthenSidingIfLesThenHaftInterectsWithOpening,
                                            isVerticalNogging: StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType),
                                            noggingInfo: noggingInfo
                                        );

                                    // On a first pass, a piece that touched an opening but had
                                    // skip cleared by the lengthen rules is still dropped unless
                                    // it is a vertical nogging. Only vertical noggings may keep
                                    // such a piece.
                                    if (IsOpeningAttached_OR_IntersectsOpening && skip == false && missLastTakeNext == false)
                                    {
                                        if (!StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType) || skip)
                                        {
                                            skip = true;
                                        }
                                    }

                                    // Past this point a piece is no longer dropped for openings.
                                    // The run-on check that follows may fire when next sits on an
                                    // opening that a side line overshoots by at least the split
                                    // width. It then advances pointCounter, sets missLastTakeNext
                                    // and continues, so the piece is rebuilt from the same current
                                    // to the hit after next.
                                    if (skip)
                                    {
                                        break;
                                    }

                                    
                                    //if neither overlaps button and top => take next
                                
                                    if (LethThroughIfLessThenHalfIntersectsOpening(neededCurveDirection, openingBoxesRealHeight,
                                        nogggingAliqnementFinalDirection,
                                        frame,
                                        next, noggingBottomLine,
                                        noggingTopLine,
                                        tryToLengthenSidingIfLesThenHaftInterectsWithOpening,
                                        ref pointCounter, ref missLastTakeNext, frameCurveModel, intersections,
                                        isHorizontalNoggings,
                                        calculated
                                    )) continue;

                                    // Plate-to-plate pieces pass even when they are shorter than
                                    // the minimum; see IsMinLengthPass.
                                    bool isMinLengthPass = IsMinLengthPass(minLengthOfNogging, nogggingCenterLine,
                                        current, next);

                               

                                    // CheckIfCanCross may replace current, next and the centre
                                    // line through ref. The segment below is therefore built from
                                    // the trimmed ends and their UIDs rather than the original bay
                                    // hits, and a true result drops the piece.
                                    if (nogggingCenterLine != null & isMinLengthPass & skip == false)
                                    {
                                       
                                        //the idea is to be able to take the next element to give nogging on it's side
                                        skip = CheckIfCanCross(datumPlane, noggingInfo, neededCurveDirection, frame,
                                        calculatedForCrossTopBottomToStudCheck, ref current, isHorizontalNoggings,
                                        frameBottomToTopDirection, ref next, ref nogggingCenterLine, skip, bouningRangeOfValidShorthenToStud);


                                        if (skip == false)
                                        {

                                            if (isrowAdded == false)
                                            {
                                                rowNumber++;

                                                isrowAdded = true;
                                            }

                                            // number advances for every built segment, including
                                            // those the bay-count check keeps out of
                                            // neededNoggings, so the numbers in the list can have
                                            // gaps.
                                            number++;
                                            HorizontalFrameSegment noggingSegment =
                                                new HorizontalFrameSegment(nogggingCenterLine, number,
                                                    FrameSide.Left, null)
                                                {
                                                    LeftUID = current.Seg.UID,
                                                    RightUID = next.Seg.UID,
                                                    RowNumber = rowNumber
                                                };

                                            // Stores the direction flag of the array limits; with
                                            // no arrayLimits the stored value is null.
                                            noggingSegment.SetSetting("NoggingIsFromStartToEnd",
                                                arrayLimits?.LimitIsFromStartToEnd);

                                            if (checkBayCount)
                                            {
                                                neededNoggings.Add(noggingSegment);
                                            }


                                            // The top and bottom angles start out equal at each
                                            // end. The end-cut step below may then overwrite the
                                            // bottom or top values separately through the ref
                                            // arguments of CalculateCutHeightAndAngles.
                                            double angleOnZPlane;
                                            noggingSegment.StartAngleTop = GetAngle(neededCurveDirection, current.C, frameBottomToTopDirection, datumPlane.Normal, noggingInfo.RotateBySlope, noggingInfo.StudsType, out angleOnZPlane);
                                            noggingSegment.StartAngleBottom = noggingSegment.StartAngleTop;
                                            noggingSegment.EndAngleTop = GetAngle(neededCurveDirection, next.C, frameBottomToTopDirection, datumPlane.Normal, noggingInfo.RotateBySlope, noggingInfo.StudsType, out angleOnZPlane);
                                            noggingSegment.EndAngleBottom = noggingSegment.EndAngleTop;
                                            noggingSegment.spacing = spacing;

                                            // Vertical noggings measure their end angles against
                                            // the frame's LeftToRight direction and take the
                                            // rotate-by-slope flag from the plate they end on,
                                            // through GetVerticalNoggingRotateBySlope. Other
                                            // noggings use neededCurveDirection and the setting on
                                            // the nogging.
                                            if (StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType))
                                            {

                                                //adjustt for top and bottom plate tilt
                                                noggingSegment.Angles.StartAngle = GetAngle(frame.CommonWallFrameInfo.FrameV.LeftToRight, current.C, frameBottomToTopDirection, datumPlane.Normal, GetVerticalNoggingRotateBySlope(current, frame), 
                                                    noggingInfo.StudsType, out noggingSegment.Angles.StartAngleOnZPlane);


                                                noggingSegment.Angles.EndAngle = GetAngle(frame.CommonWallFrameInfo.FrameV.LeftToRight, next.C, frameBottomToTopDirection, datumPlane.Normal, GetVerticalNoggingRotateBySlope(next, frame), noggingInfo.StudsType, out noggingSegment.Angles.EndAngleOnZPlane);
                                            }
                                            else
                                            {
                                                noggingSegment.Angles.StartAngle = GetAngle(neededCurveDirection, current.C, frameBottomToTopDirection, datumPlane.Normal, noggingInfo.RotateBySlope, noggingInfo.StudsType, out noggingSegment.Angles.StartAngleOnZPlane);
                                                noggingSegment.Angles.EndAngle = GetAngle(neededCurveDirection, next.C, frameBottomToTopDirection, datumPlane.Normal, noggingInfo.RotateBySlope, noggingInfo.StudsType, out noggingSegment.Angles.EndAngleOnZPlane);
                                            }

                                          
                                            // These lines overwrite the ZPlane angles that the
                                            // GetAngle out arguments just wrote, so the stored
                                            // values always come from
                                            // GetSlopeOnZPlaneFromPerpendicularV1.
                                            noggingSegment.Angles.StartAngleOnZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(current.C.GetVectorOfCurve(), neededCurveDirection);
                                            noggingSegment.Angles.EndAngleOnZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(next.C.GetVectorOfCurve(), neededCurveDirection);


                                            // Raw end data taken straight from current.C and
                                            // next.C: SlopeAngle gives the rim values, and
                                            // GetAnglePerpendicularyWithGround against the datum
                                            // plane gives the T angles.
                                            noggingSegment.StartRimAngleWithGround = current.C.SlopeAngle();
                                            noggingSegment.EndRimAngleWithGround = next.C.SlopeAngle();

                            
                                            noggingSegment.StartTAngle =
                                                BeamCreator.GetAnglePerpendicularyWithGround(datumPlane,
                                                    current.C.GetVectorOfCurve());

                                            noggingSegment.EndTAngle =
                                                BeamCreator.GetAnglePerpendicularyWithGround(datumPlane,
                                                    next.C.GetVectorOfCurve());
                                            try
                                            {
                                              
                                                
                                                // Flags each end whose segment carries the
                                                // vertical-split tag for sloped frames. The two
                                                // flags are set independently, and a failure here
                                                // does not stop the segment.
                                                if (current.Seg.TMP_TAG == GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVertically)
                                                {
                                                    noggingSegment.SetSerializedSetting(GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVerticallyStart,true);
                                                }
                                                
                                                if (next.Seg.TMP_TAG == GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVertically)
                                                {
                                                    noggingSegment.SetSerializedSetting(GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVerticallyEnd,true);
                                                }
                                                

                                            }
                                            catch
                                            {
                                            }


                                       
                                      

                                            noggingSegment.LeftLengthen =
                                                current.CurvePlane;
                                            noggingSegment.RightLengthen =
                                                next.CurvePlane;

                                            // StartFlange first takes current.Seg.B, then the
                                            // value FramingBeamUtils.GetB returns for the element
                                            // behind the hit. If that call throws, the earlier
                                            // value stays, and JoinsToOnStart keeps what was
                                            // already assigned.
                                            if (current.HasElement)
                                            {
                                                noggingSegment.StartFlange = current.Seg.B;

                                                try
                                                {
                                                    noggingSegment.JoinsToOnStart = current.ElementUsedToGenerateCurve as FamilyInstance;
                                               
                                                    noggingSegment.StartFlange =
                                                        FramingBeamUtils.GetB(current.ElementUsedToGenerateCurve);
                                                }
                                                catch
                                                {
                                                }
                                                

                                            }


                                            // Mirrors the start end for next. Without an element,
                                            // JoinsToOnEnd and endFlange keep their existing
                                            // values.
                                            if (next.HasElement)
                                            {
                                                noggingSegment.endFlange = noggingSegment.endFlange = next.Seg.B;
                                                try
                                                {
                                                    noggingSegment.JoinsToOnEnd = next.ElementUsedToGenerateCurve as FamilyInstance;
                                                 
                                                    noggingSegment.endFlange =
                                                        FramingBeamUtils.GetB(next.ElementUsedToGenerateCurve);
                                                }
                                                catch
                                                {
                                                }
                                                
                                                
                                            }

                                            // Cuts based on the side lines are worked out only
                                            // when both side lines exist.
                                            bool isTopAndBottomCurvesCreated =
                                            noggingBottomLine != null && noggingTopLine != null;

                                            // Holds only when both ends have an opening attached.
                                            // If the two ends share the same opening, it is
                                            // cleared and IsEqualOpenings is set, so the cut step
                                            // still runs and the opening ends become eligible for
                                            // cuts.
                                            bool isAtLeastOnePlacedOnOpening = current.HasOpeningAttached() && next.HasOpeningAttached();

                                            bool IsEqualOpenings = false;

                                            if (isAtLeastOnePlacedOnOpening && current.IsEqualOpenings(next))
                                            {
                                                isAtLeastOnePlacedOnOpening = false;
                                                IsEqualOpenings = true;
                                            }

                                            isTopAndBottomCurvesCreated = isTopAndBottomCurvesCreated &&
                                                                          isAtLeastOnePlacedOnOpening == false;
                                            

                                            if (isTopAndBottomCurvesCreated)
                                            {
                                                // Making the side lines unbound lets them meet
                                                // current.C and next.C even beyond their own end
                                                // points.
                                                noggingBottomLine.MakeUnbound();
                                                noggingTopLine.MakeUnbound();

                                                var bStart =
                                                    IntersectionUtils.GetIntersectPointFirst(current.C,
                                                        noggingBottomLine);
                                                var bEnd =
                                                    IntersectionUtils.GetIntersectPointFirst(next.C,
                                                        noggingBottomLine);

                                                var tStart =
                                                    IntersectionUtils.GetIntersectPointFirst(current.C,
                                                        noggingTopLine);
                                                var tEnd =
                                                    IntersectionUtils.GetIntersectPointFirst(next.C,
                                                        noggingTopLine);

                                                var currentIsTopBottomPlate = current.Seg.IsBottomOrTopPlate();
                                                var nextIsTopBottomPlate = next.Seg.IsBottomOrTopPlate();

                                                var currentintersectionIsSlopedHeaderSill =
                                                    current.Seg.TMP_TAG == GLOBAL_PARAMETERS.SlopedHeaderSill;
                                                
                                                var nextintersectionIsSlopedHeaderSill =
                                                    next.Seg.TMP_TAG == GLOBAL_PARAMETERS.SlopedHeaderSill;

                                                // A side line that meets the end's curve exactly at
                                                // one of that curve's end points counts as no hit,
                                                // so that end falls through to the cut calculation
                                                // below.
                                                if (bStart != null)
                                                {
                                                    if (bStart.IsTwoPointsEqual(current.C.GetEndPoint(0)) ||
                                                        bStart.IsTwoPointsEqual(current.C.GetEndPoint(1)))
                                                    {
                                                        bStart = null;
                                                    }
                                                }

                                                if (tStart != null)
                                                {
                                                    if (tStart.IsTwoPointsEqual(current.C.GetEndPoint(0)) ||
                                                        tStart.IsTwoPointsEqual(current.C.GetEndPoint(1)))
                                                    {
                                                        tStart = null;
                                                    }
                                                }

                                                if (bEnd != null)
                                                {
                                                    if (bEnd.IsTwoPointsEqual(next.C.GetEndPoint(0)) ||
                                                        bEnd.IsTwoPointsEqual(next.C.GetEndPoint(1)))
                                                    {
                                                        bEnd = null;
                                                    }
                                                }

                                                if (tEnd != null)
                                                {
                                                    if (tEnd.IsTwoPointsEqual(next.C.GetEndPoint(0)) ||
                                                        tEnd.IsTwoPointsEqual(next.C.GetEndPoint(1)))
                                                    {
                                                        tEnd = null;
                                                    }
                                                }


                                                // When both bottom hits are missing and both ends
                                                // are top or bottom plates, the two values are set
                                                // to a non-null dummy so that no bottom cut is
                                                // computed. Siding-nogging configurations and
                                                // wood-log frames with CutLogEnds on keep the nulls
                                                // and do get cuts.
                                                if (bStart == null && bEnd == null && currentIsTopBottomPlate &&
                                                    nextIsTopBottomPlate &&
                                                    !frame.GetConfigurationType().IsSidingNoggings(noggingInfo.StudsType)
                                                    )
                                                {

                                                    if (frame.GetConfigurationType() != ConfigurationType.WoodLog ||
                                                        !frame.CommonWallFrameInfo.ToolsSettings.CutLogEnds)
                                                    {
                                                        bStart = XYZ.Zero;
                                                        bEnd = XYZ.Zero;
                                                    }

                                                }

                                                // Applies the same plate rule to the top line.
                                                if (tStart == null && tEnd == null && currentIsTopBottomPlate &&
                                                    nextIsTopBottomPlate &&
                                                    !frame.GetConfigurationType().IsSidingNoggings(noggingInfo.StudsType)
                                                    )
                                                {

                                                    if (frame.GetConfigurationType() != ConfigurationType.WoodLog ||
                                                        !frame.CommonWallFrameInfo.ToolsSettings.CutLogEnds)
                                                    {
                                                        tStart = XYZ.Zero;
                                                        tEnd = XYZ.Zero;
                                                    }
                                                }

                                                // Because | binds tighter than &&, this reads bStart
                                                // == null && (no opening on current | sloped
                                                // header/sill | equal openings). A missing hit is
                                                // cut unless the end sits on an opening that is
                                                // neither a sloped header/sill nor shared with the
                                                // other end.
                                                if (bStart == null && !current.HasOpeningAttached()|
                                                      currentintersectionIsSlopedHeaderSill | IsEqualOpenings
                                                    )
                                                {


                                                    // Writes the start cut height and the bottom start
                                                    // angle through ref. The later top-line call works
                                                    // on the value this call leaves in CutStartHeight
                                                    // and may overwrite it.
                                                    XYZ tstPoint = CalculateCutHeightAndAngles(doc, current.Point,
                                                        nogggingCenterLine.GetEndPoint(0),
                                                        ref noggingSegment.CutStartHeight,
                                                        ref noggingSegment.StartAngleBottom, calculated,
                                                        currentIsTopBottomPlate, noggingBottomLine, nogggingCenterLine,
                                                        current.C as Line, frame, frameBottomToTopDirection,
                                                        neededCurveDirection, nogggingAliqnementFinalDirection,
                                                        current.Seg.TMP_TAG, blockingB, noggingInfo.RotateBySlope,
                                                        noggingInfo.StudsType,
                                                        currentintersectionIsSlopedHeaderSill, current.HasOpeningAttached()
                                                    );
                                                    if (tstPoint != null)
                                                    {
                                                        noggingSegment.ProfileCurve.Curve.StartPoint =
                                                            new Extentions.Serialization.XYZ(tstPoint);
                                                    }
                                                }

                                                // End counterpart of the bottom-start step, writing
                                                // cutEndHeight and EndAngleBottom.
                                                if (bEnd == null && !next.HasOpeningAttached() |
                                                    nextintersectionIsSlopedHeaderSill| IsEqualOpenings)
                                                {


                                                    XYZ tstPoint = CalculateCutHeightAndAngles(doc, next.Point,
                                                        nogggingCenterLine.GetEndPoint(1),
                                                        ref noggingSegment.cutEndHeight,
                                                        ref noggingSegment.EndAngleBottom, calculated,
                                                        nextIsTopBottomPlate, noggingBottomLine, nogggingCenterLine,
                                                        next.C as Line, frame, frameBottomToTopDirection,
                                                        neededCurveDirection, nogggingAliqnementFinalDirection,
                                                        next.Seg.TMP_TAG, blockingB, noggingInfo.RotateBySlope,
                                                        noggingInfo.StudsType,
                                                        nextintersectionIsSlopedHeaderSill, next.HasOpeningAttached()
                                                    );

                                                    if (tstPoint != null)
                                                    {
                                                        noggingSegment.ProfileCurve.Curve.EndPoint =
                                                            new Extentions.Serialization.XYZ(tstPoint);
                                                    }
                                                }

                                                // Top-line counterpart for the start end. It writes
                                                // StartAngleTop and reuses CutStartHeight after the
                                                // bottom step.
                                                if (tStart == null && !current.HasOpeningAttached()|
                                                    currentintersectionIsSlopedHeaderSill| IsEqualOpenings)
                                                {

                                                    XYZ tstPoint = CalculateCutHeightAndAngles(doc, current.Point,
                                                        nogggingCenterLine.GetEndPoint(0),
                                                        ref noggingSegment.CutStartHeight,
                                                        ref noggingSegment.StartAngleTop, calculated,
                                                        currentIsTopBottomPlate, noggingTopLine, nogggingCenterLine,
                                                        current.C as Line, frame, frameBottomToTopDirection,
                                                        neededCurveDirection, nogggingAliqnementFinalDirection,
                                                        current.Seg.TMP_TAG, blockingB, noggingInfo.RotateBySlope,
                                                        noggingInfo.StudsType,
                                                        currentintersectionIsSlopedHeaderSill, current.HasOpeningAttached()
                                                    );
                                                    if (tstPoint != null)
                                                    {
                                                        noggingSegment.ProfileCurve.Curve.StartPoint =
                                                            new Extentions.Serialization.XYZ(tstPoint);
                                                    }
                                                }

                                                // Top-line counterpart for the end. It writes
                                                // EndAngleTop and reuses cutEndHeight after the
                                                // bottom step.
                                                if (tEnd == null && !next.HasOpeningAttached()|
                                                    nextintersectionIsSlopedHeaderSill| IsEqualOpenings)
                                                {

                                                    var tstPoint = CalculateCutHeightAndAngles(doc, next.Point,
                                                        nogggingCenterLine.GetEndPoint(1),
                                                        ref noggingSegment.cutEndHeight,
                                                        ref noggingSegment.EndAngleTop, calculated,
                                                        nextIsTopBottomPlate, noggingTopLine, nogggingCenterLine,
                                                        next.C as Line, frame, frameBottomToTopDirection,
                                                        neededCurveDirection, nogggingAliqnementFinalDirection,
                                                        next.Seg.TMP_TAG, blockingB, noggingInfo.RotateBySlope,
                                                        noggingInfo.StudsType,
                                                        nextintersectionIsSlopedHeaderSill, next.HasOpeningAttached()
                                                    );

                                                    if (tstPoint != null)
                                                    {
                                                        noggingSegment.ProfileCurve.Curve.EndPoint =
                                                            new Extentions.Serialization.XYZ(tstPoint);
                                                    }
                                                }
                                            }

                                        }


                                    }





                                }


                            }


                            break;
                        }
                        catch
                        {
                           
                            break;
                        }
                    }


                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Picks the rotate-by-slope flag for an end of a vertical nogging. A bottom plate gives
        /// the frame's bottom flag, and any other plate gives its top flag. Non-plate ends or null
        /// input give false. Example: an end on a top plate with IsTopRotateBySlope true yields
        /// true.
        /// </summary>
        private static bool GetVerticalNoggingRotateBySlope(CurveAndSegmentInfo startOrEndSegment, TotalFrame frame)
        {
            if (startOrEndSegment != null && startOrEndSegment.Seg?.IsBottomOrTopPlate() == true && frame != null)
            {

                if (startOrEndSegment.Seg.IsBottomPlate())
                {
                    return frame.IsBottomRotateBySlope();
                }

                return frame.IsTopRotateBySlope();
            }

            return false;

        }

        /// <summary>
        /// Trims piece ends back to studs. It returns true when the piece must be dropped. A piece
        /// ending on a top or bottom plate has its plate end moved to the nearest stud, unless the
        /// plate runs along the wall or lies square to the frame's bottom-to-top direction.
        /// Every placement (the placement types have no always-fit mode) is then held inside the
        /// valid stud range. With
        /// short noggings, a piece that sticks out too far is dropped. Without them, the outlying
        /// ends are moved to the nearest stud inside the range. current, next and the centre line
        /// are changed through ref.
        /// </summary>
        private static bool CheckIfCanCross(FrameDatumPlane datumPlane, NoggingInfo noggingInfo, XYZ neededCurveDirection, TotalFrame totalWallFrame,
            CalculatedOutterProfile calculatedForCrossTopBottomToStudCheck,
            ref CurveAndSegmentInfo current,  bool isHorizontalNoggings, XYZ frameBottomToTopDirection, ref CurveAndSegmentInfo next,
            ref Curve nogggingCenterLine, bool skip,TwoBoundingPlanes bouningRangeOfValidShorthenToStud)
        {

            // This plate-trimming pass runs only when crossing from plates to studs is off and a
            // second profile for the stud check was supplied. Its errors are swallowed, leaving
            // the ends as they were when the failure happened.
            if (noggingInfo.CrossTopBottomToStud == false && calculatedForCrossTopBottomToStudCheck != null)
            {
                try
                {
                    if (current.Seg.IsBottomOrTopPlate() || next.Seg.IsBottomOrTopPlate())
                    {
                        bool isTopBottomNoggingProceed = true;

                        if (current.Seg.IsBottomOrTopPlate())
                        {

                            // A plate parallel to the wall's start-to-end direction blocks the
                            // pass.
                            if (VectorUtils.IsVectorsEqualAnySide(current.Seg.CurveOfProfile.GetVector(),
                                totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()
                            ))
                            {
                                isTopBottomNoggingProceed = false;
                            }

                            // Cross product of the plate direction and the start-to-end direction.
                            // If it matches zero or the frame's bottom-to-top direction, on either
                            // side, the pass is blocked as well. Both ends are tested, and one
                            // blocking end stops the pass for both.
                            var vectorRightAngleToBottomOrTopPlate = current.Seg.CurveOfProfile.GetVector()
                                                                         .CrossProduct(totalWallFrame.CommonWallFrameInfo
                                                                             .StartToEndDirection.GetXYZ())
                                                                         .Normalize();


                            if (VectorUtils.IsVectorsEqualAnySide(vectorRightAngleToBottomOrTopPlate, XYZ.Zero) ||
                                VectorUtils.IsVectorsEqualAnySide(vectorRightAngleToBottomOrTopPlate,
                                    frameBottomToTopDirection))
                            {
                                isTopBottomNoggingProceed = false;
                            }
                        }

                        if (next.Seg.IsBottomOrTopPlate())
                        {

                            if (VectorUtils.IsVectorsEqualAnySide(next.Seg.CurveOfProfile.GetVector(),
                                totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()
                            ))
                            {
                                isTopBottomNoggingProceed = false;
                            }

                            var vectorRightAngleToBottomOrTopPlate = next.Seg.CurveOfProfile.GetVector()
                                                                         .CrossProduct(totalWallFrame.CommonWallFrameInfo
                                                                             .StartToEndDirection.GetXYZ())
                                                                         .Normalize();


                            if (VectorUtils.IsVectorsEqualAnySide(vectorRightAngleToBottomOrTopPlate, XYZ.Zero) ||
                                VectorUtils.IsVectorsEqualAnySide(vectorRightAngleToBottomOrTopPlate,
                                    frameBottomToTopDirection))
                            {
                                isTopBottomNoggingProceed = false;
                            }
                        }


                        if (isTopBottomNoggingProceed)
                        {
                            // The hits of the current centre line with the stud-check profile are
                            // the candidate studs for both ends.
                            var intersectionsCheck = calculatedForCrossTopBottomToStudCheck.GetIntersections(
                                nogggingCenterLine,
                                true, neededCurveDirection, datumPlane);

                            current = SchortenToStud(current, intersectionsCheck, bouningRangeOfValidShorthenToStud);
                            // skip is a value parameter, so setting it only changes what this
                            // method returns. Trimming goes on, and the centre line is rebuilt
                            // even when the ends have collapsed to one point.
                            if (next.Point.IsAlmostEqualTo(current.Point))
                            {
                                skip = true;

                            }

                            next = SchortenToStud(next, intersectionsCheck, bouningRangeOfValidShorthenToStud);
                            if (next.Point.IsAlmostEqualTo(current.Point))
                            {
                                skip = true;

                            }

                            // Rebuilds the centre from the trimmed ends, pushed onto the datum
                            // plane and turned to neededCurveDirection, so the caller's segment
                            // gets the new length.
                            nogggingCenterLine = datumPlane.PushCurveOnPlane(
                                LineUtils.NewLineBound(current.Point, next.Point), isHorizontalNoggings);
                            nogggingCenterLine =
                                nogggingCenterLine.MakeCurveGoDirection(neededCurveDirection);
                        }
                    }
                }
                catch
                {
                    
                }

            }


            try
            {
                bool shortenInEitherDirection = true;


                // Short-nogging rule. With both ends outside the strict bounds, the piece is
                // dropped. With one end outside, it is dropped when the other end also fails the
                // check with StudBoundsTolerance. Otherwise the piece and its ends stay unchanged.
                if (shortenInEitherDirection && bouningRangeOfValidShorthenToStud != null && noggingInfo.UseShortNoggings) //siding to corener if nogging edge stick out of corner too much
                {
                    var currentIsOutside = !bouningRangeOfValidShorthenToStud.IsPointBetweenBounds(current.Point);
                    var nextIsOutside = !bouningRangeOfValidShorthenToStud.IsPointBetweenBounds(next.Point);

                    if (currentIsOutside && nextIsOutside)
                    {
                        return true;
                    }

                    else if (currentIsOutside && nextIsOutside == false && bouningRangeOfValidShorthenToStud.
                             IsPointBetweenBoundsWithTolerance(next.Point, StudBoundsTolerance) == false
                    )
                    {
                        return true;
                    }

                    else if (nextIsOutside && currentIsOutside == false && bouningRangeOfValidShorthenToStud.
                             IsPointBetweenBoundsWithTolerance(current.Point, StudBoundsTolerance) == false
                    )
                    {
                        return true;
                    }


                }

                // Without short noggings the piece is kept and trimmed. Once either end fails the
                // tolerance check, each end that also fails the check with the negated tolerance
                // moves to its nearest in-range hit on the stud-check profile. Any error is
                // swallowed and leaves the ends as they were.
                if (shortenInEitherDirection && bouningRangeOfValidShorthenToStud != null &&
                    noggingInfo.UseShortNoggings == false) //trimm to siding
                {
                    if (bouningRangeOfValidShorthenToStud.
                            IsPointBetweenBoundsWithTolerance(current.Point, StudBoundsTolerance) == false ||
                        bouningRangeOfValidShorthenToStud.
                            IsPointBetweenBoundsWithTolerance(next.Point, StudBoundsTolerance) == false
                    )
                    {

                        var intersectionsCheck = calculatedForCrossTopBottomToStudCheck.GetIntersections(
                            nogggingCenterLine,
                            true, neededCurveDirection, datumPlane);


                        if (bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(current.Point,
                                -StudBoundsTolerance) == false)
                        {
                            current = SchortenToStud(current, intersectionsCheck, bouningRangeOfValidShorthenToStud,
                                true);
                        }


                        if (bouningRangeOfValidShorthenToStud.IsPointBetweenBoundsWithTolerance(next.Point,
                                -StudBoundsTolerance) == false)
                        {
                            next = SchortenToStud(next, intersectionsCheck, bouningRangeOfValidShorthenToStud,
                                true);
                        }

                        nogggingCenterLine = datumPlane.PushCurveOnPlane(
                            LineUtils.NewLineBound(current.Point, next.Point), isHorizontalNoggings);
                        nogggingCenterLine =
                            nogggingCenterLine.MakeCurveGoDirection(neededCurveDirection);
                    }

                }
            }
            catch
            {
               
            }

            return skip;


        }

        /// <summary>
        /// A piece strictly longer than the minimum passes, and a shorter one still passes when
        /// both ends are top or bottom plates. Example: with a minimum of 0.5, a length of 0.3 or
        /// exactly 0.5 fails between studs but passes between two plates. If the plate check
        /// throws, the length result stands.
        /// </summary>
        private static bool IsMinLengthPass(double minLengthOfNogging, Curve nogggingCenterLine, CurveAndSegmentInfo current,
            CurveAndSegmentInfo next)
        {
            bool isMinLengthPass = nogggingCenterLine.Length > minLengthOfNogging;

            try
            {
                if (isMinLengthPass == false)
                {
                    isMinLengthPass = current.Seg.IsBottomOrTopPlate() && next.Seg.IsBottomOrTopPlate();
                }
            }
            catch
            {
                // ignored
            }

            return isMinLengthPass;
        }

        /// <summary>
        /// Decides whether a piece whose next end lands on an opening runs on to the hit after
        /// next. It acts only when next has an opening and lengthening is enabled. A side line that
        /// misses next.C counts as outside unless Abs puts it within
        /// NOGGING_BOTTOM_TOP_OVERLAP_DELTA of next.C. A true return, after raising i and setting
        /// missLastTakeNext, tells the caller to rebuild from the same current.
        /// </summary>
        private static bool LethThroughIfLessThenHalfIntersectsOpening(XYZ neededCurveDirection, List<OrientedXYZBox> openingBoxesRealHeight, XYZ arrayDirection, TotalFrame totalWallFrame,
            CurveAndSegmentInfo next, Curve noggingBottomLine, Curve noggingTopLine,
            bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening, ref int i, ref bool missLastTakeNext, FrameAsCurveModel frameCurveModel, List<CurveAndSegmentInfo> intersections, bool isHorizontalNoggings,
            CalculatedOutterProfile calculated)
        {
            try
            {

                var nextIsAttachedToOpening = next.HasOpeningAttached();

                if (nextIsAttachedToOpening & tryToLengthenSidingIfLesThenHaftInterectsWithOpening)
                {
                    bool bottomOutside = false;
                    bool topOutside = false;

                    var bStart = IntersectionUtils.GetIntersectPointFirst(next.C, noggingBottomLine);
                    var tStart = IntersectionUtils.GetIntersectPointFirst(next.C, noggingTopLine);

                    if (bStart == null)
                    {
                        bottomOutside = true;

                        if (Abs(next, noggingBottomLine, neededCurveDirection) <
                            GLOBAL_SETTINGS.NOGGING_BOTTOM_TOP_OVERLAP_DELTA)
                        {
                            bottomOutside = false;
                        }
                    }

                    if (tStart == null)
                    {
                        topOutside = true;

                        if (Abs(next, noggingTopLine, neededCurveDirection) <
                            GLOBAL_SETTINGS.NOGGING_BOTTOM_TOP_OVERLAP_DELTA)
                        {
                            topOutside = false;
                        }
                    }

                    bool vertical = false;


                    // vertical is true when next.C runs along neither LeftToRight nor BottomToTop.
                    // Only then does the side test below matter; for axis-aligned edges, any
                    // qualifying overshoot is enough.
                    if (topOutside | bottomOutside)

                    {
                        //filter horizontal siding in case it gets picked top and bottom curves for vertical nogging
                        var vectorOfCurveNext = next.C.GetVectorOfCurve();

                        vertical = (!VectorUtils.IsVectorsEqualAnySide(
                                         totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight, vectorOfCurveNext) &&
                                    !VectorUtils.IsVectorsEqualAnySide(
                                        totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop, vectorOfCurveNext));
                    }


                    if (topOutside | bottomOutside)
                    {
                        OrientedXYZBox nexBox = null;

                        try
                        {
                            // The real-height box of next's opening, matched by UID. A missing box
                            // or a gap box stops the run-on.
                            nexBox =
                                openingBoxesRealHeight.Find(
                                    x => x.OpeningUID == next.OpeningUid);
                        }
                        catch
                        {
                        }

                        if (nexBox != null && nexBox.IsGap == false)
                        {
                            if (topOutside)
                            {
                                // Item1 is compared with the frame's
                                // SplitSidingIfRemainingWidthLessThen, and Item2 is the side
                                // tested below. The run-on needs Item1 at least that value and no
                                // joined-opening conflict past next. Example: with a split width
                                // of 0.2, an Item1 of 0.25 passes and 0.15 does not.
                                var resTop = OrientedXYZBox.GetDeltaBetweenBoxAndCurve(noggingTopLine, nexBox,
                                    arrayDirection.CrossProduct(neededCurveDirection));

                                if (resTop.Item1 >= totalWallFrame.CommonWallFrameInfo.ToolsSettings
                                    .SplitSidingIfRemainingWidthLessThen &&
                                     !IsPassedThroughtLineIntersectingJoinedOpening(next, i, frameCurveModel, intersections, calculated))
                                {
                                    // For an edge that is neither horizontal nor vertical, the
                                    // overshoot must lie on the top side. That side is BottomToTop
                                    // for horizontal noggings and LeftToRight for vertical ones;
                                    // the bottom check below uses the negated vectors.
                                    var sideVectorTop = totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop;
                                    if (isHorizontalNoggings == false)
                                    {
                                        sideVectorTop = totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                                    }

                                    bool atCurrentSide = !vertical ||
                                                         (vertical && VectorUtils.IsVectorPointingToSide(resTop.Item2,
                                                             sideVectorTop));

                                    if (atCurrentSide)
                                    {
                                        // Raising i here also moves the caller's for loop, so the
                                        // skipped hit is never used as the start of a bay.
                                        i++;
                                         missLastTakeNext = true;
                                        return true;
                                    }
                                }
                            }

                            if (bottomOutside)
                            {
                                var resTop = OrientedXYZBox.GetDeltaBetweenBoxAndCurve(noggingBottomLine, nexBox,
                                    arrayDirection.CrossProduct(neededCurveDirection));

                                if (resTop.Item1 >= totalWallFrame.CommonWallFrameInfo.ToolsSettings
                                    .SplitSidingIfRemainingWidthLessThen && !IsPassedThroughtLineIntersectingJoinedOpening(next, i, frameCurveModel, intersections, calculated))
                                {
                                    var sideVectorBottom =
                                        totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop.Negate();
                                    if (isHorizontalNoggings == false)
                                    {
                                        sideVectorBottom = totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
                                    }
                                    bool atCurrentSide = !vertical ||
                                                         (vertical && VectorUtils.IsVectorPointingToSide(resTop.Item2,
                                                             sideVectorBottom));


                                    if (atCurrentSide)
                                    {
                                        i++;
                                        missLastTakeNext = true;

                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        
        /// <summary>
        /// Blocks the run-on in two cases. The first is when the stretch from next to the hit after
        /// it (index i + 2, with next at i + 1) crosses a joined-opening middle protection box. The
        /// second is when next's opening has a sloped header/sill among VerticalAndOpenings. An
        /// index past the end throws, which yields false and allows the run-on.
        /// </summary>
        private static bool IsPassedThroughtLineIntersectingJoinedOpening(CurveAndSegmentInfo next, int i, FrameAsCurveModel frameCurveModel, List<CurveAndSegmentInfo> intersections, CalculatedOutterProfile calculated)
        {
            try
            {

                var lineForMiddleProtectionCheck =
                    LineUtils.NewLineBound(next.Point, intersections[i + 2].Point);

                foreach (var oxyz in frameCurveModel.ProtectionBoxesOpenings)
                {
                    if (oxyz.OpeningUID == "--JoinedOpeningMiddleProtecttionBox--")
                    {
                        if (oxyz.IsIntersecting(lineForMiddleProtectionCheck))
                        {
                            return true;
                        }
                    }
                }

                bool equalsAndSlopedHeaderType =
                    calculated.VerticalAndOpenings.Any(x =>
                        x.OpeningUid == next.OpeningUid & x.Seg.TMP_TAG == GLOBAL_PARAMETERS.SlopedHeaderSill);

                return equalsAndSlopedHeaderType;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns whether the centre touches an opening and sets skip through ref; with null
        /// openingBoxes it returns false and leaves skip as given. The centre is first trimmed by
        /// ShorthenLineForOpeningItersectionChecking, so hits within the trimmed end lengths do not
        /// count. A hit on a real-height box sets skip, which the rules below can clear again.
        /// </summary>
        private static bool CenterIntersectsOpeningBoxes(Document doc,List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight, Curve nogggingCenterLine,
            Curve noggingBottomLine, bool missLastTakeNext,
            Curve noggingTopLine, CurveAndSegmentInfo current, CurveAndSegmentInfo next, ref bool skip, FrameVectorBase fv,
            bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening,
            bool isVerticalNogging, NoggingInfo noggingInfo)
        {
            bool IsOpeningAttached_OR_IntersectsOpening = false;
            
            try
            {

                if (openingBoxes != null)
                {
                    var tmpLine = ShorthenLineForOpeningItersectionChecking(nogggingCenterLine, doc.Application);


                    if (openingBoxesRealHeight.Any(x => x.IsIntersecting(tmpLine)))
                    {
                        skip = true;
                        IsOpeningAttached_OR_IntersectsOpening = true;

                        // With lengthening on, one clear side line is enough to clear skip: the
                        // bottom line is tried first, and the top only if skip is still set. A
                        // first pass tests against the real-height boxes, and a re-entered pass
                        // tests against openingBoxes.
                        if (tryToLengthenSidingIfLesThenHaftInterectsWithOpening)
                        {
                            if (noggingBottomLine != null)
                            {
                                Curve tmpBottomLine = ShorthenLineForOpeningItersectionChecking(noggingBottomLine,
                                    doc.Application);
                                if (!missLastTakeNext)
                                {
                                    if (!openingBoxesRealHeight.Any(x => x.IsIntersecting(tmpBottomLine)))
                                    {
                                        skip = false;
                                    }
                                }
                                else
                                {
                                    if (!openingBoxes.Any(x => x.IsIntersecting(tmpBottomLine)))
                                    {
                                        skip = false;
                                    }
                                }
                            }

                            if (noggingTopLine != null && skip)
                            {
                                Curve tmpTopLine = ShorthenLineForOpeningItersectionChecking(noggingTopLine,
                                    doc.Application);
                                if (!missLastTakeNext)
                                {
                                    if (!openingBoxesRealHeight.Any(x => x.IsIntersecting(tmpTopLine)))
                                    {
                                        skip = false;
                                    }
                                }
                                else
                                {
                                    if (!openingBoxes.Any(x => x.IsIntersecting(tmpTopLine)))
                                    {
                                        skip = false;
                                    }
                                }
                            }
                        }

                        // On a re-entered pass, a centre that misses openingBoxes also clears
                        // skip.
                        if (missLastTakeNext && skip)
                        {
                            if (!openingBoxes.Any(x => x.IsIntersecting(tmpLine)))
                            {
                                skip = false;
                            }
                        }

                        // Both ends on the same opening set skip here, but the rule that follows
                        // can still clear it.
                        if (current.IsEqualOpenings(next))
                        {
                            skip = true;
                        }

                        //remove bottom top interseccions from to nogging

                        try
                        {
                            // Applies when either end has an opening UID and its curve runs along
                            // neither fv.LeftToRight nor fv.BottomToTop. In that case a centre
                            // that misses openingBoxes clears both skip and the returned flag, so
                            // the piece counts as not touching an opening.
                            if (string.IsNullOrWhiteSpace(current.OpeningUid)==false && 
                                (

                                VectorUtils.IsVectorsEqualAnySide(current.C.GetVectorOfCurve(), fv.LeftToRight) == false &
                                VectorUtils.IsVectorsEqualAnySide(current.C.GetVectorOfCurve(), fv.BottomToTop) == false
                                )
                                || (string.IsNullOrWhiteSpace(next.OpeningUid) == false &&
                                (

                                VectorUtils.IsVectorsEqualAnySide(next.C.GetVectorOfCurve(), fv.LeftToRight) == false &
                                VectorUtils.IsVectorsEqualAnySide(next.C.GetVectorOfCurve(), fv.BottomToTop) == false
                                )
                                )
                                )
                            {
                                if (!openingBoxes.Any(x => x.IsIntersecting(tmpLine)))
                                {
                                    skip = false;

                                    IsOpeningAttached_OR_IntersectsOpening = false;
                                }
                            }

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

            return IsOpeningAttached_OR_IntersectsOpening;
        }

        private static void GetNoggingLines(out Curve nogggingCenterLine, out Curve noggingBottomLine, out Curve noggingTopLine,
            bool isHorizontalNoggings, FrameDatumPlane datumPlane,
            NoggingInfo noggingInfo, XYZ neededCurveDirection, double blockingB, XYZ arrayDirection,
            bool alternating, CurveAndSegmentInfo current, CurveAndSegmentInfo next, XYZ currentP, XYZ externalNoggingLeftToRightDirection = null)
        {
           
            nogggingCenterLine = null;
            noggingBottomLine = null;
            noggingTopLine = null;

            var nogggingAliqnementFinalDirection = arrayDirection;
            if (externalNoggingLeftToRightDirection != null)
            {
                nogggingAliqnementFinalDirection = externalNoggingLeftToRightDirection;
            }

            // For an alternating bay, the centre is not taken from the hit points. It comes from a
            // line through currentP moved by blockingB along arrayDirection, cut against current.C
            // and next.C. Example: with blockingB 0.15 and the alignment equal to arrayDirection,
            // the side lines lie 0.075 and 0.225 from the unshifted row.
            if (alternating && noggingInfo.UseAlternatingOffset)
            {
                var cureentPrePlaced = currentP + arrayDirection * blockingB;
                var firstLineToCutWith = datumPlane.PushCurveOnPlane(
                    LineUtils.NewLineUnbound(cureentPrePlaced, neededCurveDirection), isHorizontalNoggings);

                var start = IntersectionUtils.GetIntersectPointFirst(current.C, firstLineToCutWith);
                if (start != null)
                {
                    var end = IntersectionUtils.GetIntersectPointFirst(next.C, firstLineToCutWith);
                    if (end != null)
                    {
                        nogggingCenterLine =
                            datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(start, end), isHorizontalNoggings);
                        noggingBottomLine = datumPlane.PushCurveOnPlane(
                            LineUtils.NewLineBound(start + nogggingAliqnementFinalDirection.Negate() * blockingB / 2,
                                end + nogggingAliqnementFinalDirection.Negate() * blockingB / 2), isHorizontalNoggings);
                        noggingTopLine =
                            datumPlane.PushCurveOnPlane(
                                LineUtils.NewLineBound(start + nogggingAliqnementFinalDirection * blockingB / 2,
                                    end + nogggingAliqnementFinalDirection * blockingB / 2), isHorizontalNoggings);
                    }
                }
            }
            else
            {
                
                // For a regular bay, the centre runs straight between the two hit points.
                var line = LineUtils.NewLineBound(current.Point, next.Point);

                nogggingCenterLine =
                    datumPlane.PushCurveOnPlane(line, isHorizontalNoggings);
                noggingBottomLine = datumPlane.PushCurveOnPlane(
                    LineUtils.NewLineBound(current.Point + nogggingAliqnementFinalDirection.Negate() * blockingB / 2,
                        next.Point + nogggingAliqnementFinalDirection.Negate() * blockingB / 2), isHorizontalNoggings);
                noggingTopLine =
                    datumPlane.PushCurveOnPlane(LineUtils.NewLineBound(current.Point + nogggingAliqnementFinalDirection * blockingB / 2,
                        next.Point + nogggingAliqnementFinalDirection * blockingB / 2), isHorizontalNoggings);
            }
        }


        /// <summary>
        /// Width of the nogging's side face. Siding configurations keep GetB. Otherwise GetH is
        /// used for a wall host without Rotate90 and for a non-wall host with Rotate90, and GetB in
        /// the other two cases. An error after the first GetB keeps that value, while an error in
        /// that first call reaches the caller.
        /// </summary>
        public static double GetBolckingSideWidth(HostObject frameHost, FamilySymbol framingSymbol, NoggingInfo noggingInfo, ConfigurationType ct)
        {
            var b = framingSymbol.GetB();

            try
            {
                if (!ConfigurationTypeUtils.IsSidingConfiguration(ct))
                {
                    if (frameHost is Wall)
                    {
                        if (!noggingInfo.Rotate90)
                        {
                            b = framingSymbol.GetH();
                        }
                        else
                        {
                            b = framingSymbol.GetB();
                        }
                    }
                    else
                    {
                        if (noggingInfo.Rotate90)
                        {
                            b = framingSymbol.GetH();
                        }
                        else
                        {
                            b = framingSymbol.GetB();
                        }
                    }
                }
            }
            catch
            {
            }

            return b;
        }

        /// <summary>
        /// Counterpart of the side width with the pairs swapped and no siding exception. A wall
        /// without Rotate90 or a non-wall with Rotate90 uses GetB, and the other two cases use
        /// GetH. Example: a wall host without Rotate90 gets GetH as side width and GetB as top
        /// width.
        /// </summary>
        public static double GetBolckingTopWidth(HostObject frameHost, FamilySymbol framingSymbol, NoggingInfo noggingInfo)
        {
            var b = framingSymbol.GetB();

            try
            {
                if (frameHost is Wall)
                {
                    if (!noggingInfo.Rotate90)
                    {
                        b = framingSymbol.GetB();
                    }
                    else
                    {
                        b = framingSymbol.GetH();
                    }
                }
                else
                {
                    if (noggingInfo.Rotate90)
                    {
                        b = framingSymbol.GetB();
                    }
                    else
                    {
                        b = framingSymbol.GetH();
                    }
                }
            }
            catch
            {
            }

            return b;
        }


       
        /// <summary>
        /// Entry point for one row. Builds an unbound line through measuringPoint along
        /// neededCurveDirection, pushes it onto the datum plane and runs the core overload with the
        /// direction, max point and optional left-to-right direction from arrayLimits. number is
        /// taken by value and returned advanced, while rowNumber is updated in place. A null
        /// arrayLimits is swallowed and returns number unchanged.
        /// </summary>
        public static int TryAddNogging(FrameDatumPlane datumPlane, FramePolygon framePolygon,
            double spacing, Document doc, NoggingInfo noggingInfo, XYZ neededCurveDirection,
            List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight, CalculatedOutterProfile calculated,
            List<HorizontalFrameSegment> neededNoggings, double blockingB, ArrayNoggingsLimits arrayLimits,
            Plane tspPlane, XYZ measuringPoint, int number, TotalFrame frame, double minLengthOfNogging,
            FrameAsCurveModel frameCurveModel, CalculatedOutterProfile calculatedForCrossTopBottomToStudCheck,
            bool allowZeroSpacing, bool tryToLengthenSidingIfLesThenHaftInterectsWithOpening,
            XYZ frameBottomToTopDirection, ref int rowNumber

            , bool allowOnMaxPoint = false,
            MideLia.WorkshopDrawings.Model.TwoBoundingPlanes bouningRangeOfValidShorthenToStud = null
            )
        {

            // Vertical nogging types run on a vertical row and every other type is horizontal. The
            // flag also steers PushCurveOnPlane.
            bool isHorizontalNoggings = !StudTypeUtilities.IsVerticalNogging(noggingInfo.StudsType);

            try
            {
                var arrayDirection = arrayLimits.ArrayDirection;
                var maxPoint = arrayLimits.MaxPoint;

                var currentP = measuringPoint;



                var intersectionLine =  datumPlane.PushCurveOnPlane(LineUtils.NewLineUnbound(currentP, neededCurveDirection), isHorizontalNoggings);


                TryAddNogging(datumPlane, framePolygon,
                    spacing, doc, noggingInfo, neededCurveDirection,
                    openingBoxes,openingBoxesRealHeight, calculated,
                    neededNoggings, blockingB,
                    arrayDirection, tspPlane, maxPoint,
                    ref number, frame,
                    minLengthOfNogging, frameCurveModel,
                    calculatedForCrossTopBottomToStudCheck, intersectionLine, currentP,
                    isHorizontalNoggings, tryToLengthenSidingIfLesThenHaftInterectsWithOpening,
                    frameBottomToTopDirection, ref rowNumber
                    , arrayLimits, allowOnMaxPoint,
                    bouningRangeOfValidShorthenToStud, arrayLimits.NoggingLeftToRightDirection);
            }
            catch
            {
            }


            return number;
        }


        /// <summary>
        /// Trims 0.3 from each end before opening tests. A curve shorter than 0.6 is trimmed to
        /// leave twice the application's short-curve tolerance: for length 0.5 and tolerance t,
        /// each end loses (0.5 − 2t)/2 and 2t remains. When even that is negative, the curve is
        /// returned through as Line, which is null for other curve types. On error the input is
        /// returned.
        /// </summary>
        public static Curve ShorthenLineForOpeningItersectionChecking(Curve curve,
            Autodesk.Revit.ApplicationServices.Application app)
        {
            try
            {
                double shortenFromEnds = 0.3;

                if (curve.Length < shortenFromEnds * 2)
                {
                    shortenFromEnds = (curve.Length - app.ShortCurveTolerance * 2) / 2;
                    if (shortenFromEnds < 0)
                    {
                        return curve as Line;
                    }
                }

                var curveShorter = CurveUtils.LenthenCurve(curve, -shortenFromEnds, -shortenFromEnds);
                return curveShorter;
            }
            catch
            {
            }

            return curve;
        }

        /// <summary>
        /// Same rule with 0.01 per end, so only a hair is trimmed; curves under 0.02 fall back to
        /// the short-curve-tolerance trim.
        /// </summary>
        public static Curve ShorthenLineForOpeningItersectionCheckingOpeningLimits(Curve curve,
    Autodesk.Revit.ApplicationServices.Application app)
        {
            try
            {
                double shortenFromEnds = 0.01;

                if (curve.Length < shortenFromEnds * 2)
                {
                    shortenFromEnds = (curve.Length - app.ShortCurveTolerance * 2) / 2;
                    if (shortenFromEnds < 0)
                    {
                        return curve as Line;
                    }
                }

                var curveShorter = CurveUtils.LenthenCurve(curve, -shortenFromEnds, -shortenFromEnds);
                return curveShorter;
            }
            catch
            {
            }

            return curve;
        }




        /// <summary>
        /// Moves an end to the nearest other hit in fullVerticalSegments, measured from the entry
        /// at the end's own point. It acts on plate ends, or on any end when shortenAlways is set.
        /// Candidates must lie within the bounds or pass the negated-tolerance check; with no
        /// bounds, any hit counts. A winner tagged TOP or BOTTOM is refused, and the end stays.
        /// </summary>
        private static CurveAndSegmentInfo SchortenToStud(CurveAndSegmentInfo current,
            List<CurveAndSegmentInfo> fullVerticalSegments, TwoBoundingPlanes bouningRangeOfValidShorthenToStud,
            bool shortenAlways = false)
        {
            if (current.Seg.IsBottomOrTopPlate() | shortenAlways)
            {
                var start = fullVerticalSegments.Find(
                    x => x.Point.IsAlmostEqualTo(current.Point));

                var min = double.MaxValue;
                CurveAndSegmentInfo realPoint = null;
                foreach (var c in fullVerticalSegments)
                {
                    if (!c.Point.IsAlmostEqualTo(start.Point))
                    {
                        if (bouningRangeOfValidShorthenToStud == null ||
                            bouningRangeOfValidShorthenToStud.IsPointBetweenBounds(c.Point) ||
                            bouningRangeOfValidShorthenToStud.
                                IsPointBetweenBoundsWithTolerance(c.Point, -StudBoundsTolerance))
                        {
                            var currentDist = c.Point.DistanceTo(start.Point);
                            if (currentDist < min)
                            {
                                min = currentDist;
                                realPoint = c;
                            }
                        }
                    }
                }

                if (realPoint != null && realPoint.Seg.TMP_TAG != "TOP" &&
                    realPoint.Seg.TMP_TAG != "BOTTOM")
                {
                    current = realPoint;
                }
            }

            return current;
        }

        /// <summary>
        /// Projects the start of next.C and the start of the given side line onto the plane
        /// PlaneUtils builds from neededCurveDirection and the origin, and returns their distance.
        /// Spacing along that direction is therefore ignored when judging whether a side line just
        /// misses next.C.
        /// </summary>
        private static double Abs(CurveAndSegmentInfo next, Curve noggingBottomCurve, XYZ neededCurveDirection)
        {
            var plane = PlaneUtils.NewPlane(neededCurveDirection, XYZ.Zero);

            var l1 = ProjectionUtils.PointProjectionOnPlane(plane, next.C.GetEndPoint(0));
            var l2 = ProjectionUtils.PointProjectionOnPlane(plane, noggingBottomCurve.GetEndPoint(0));

            return l1.DistanceTo(l2);
        }


        /// <summary>
        /// Sets cutHeight and angle through ref for one end of a nogging. The caller passes the
        /// end's hit as tstPoint, the centre's end point as centerZ, a side line as toBottomCurve,
        /// and current.C or next.C as noggingCenterJoinsToThis. A first cut estimate comes from the
        /// vertical through tstPoint. Plate ends and sloped headers/sills then recompute it from
        /// the side line, and the angle comes from the curve hit nearest tstPoint.
        /// </summary>
        public static XYZ CalculateCutHeightAndAngles(Document doc, XYZ tstPoint, XYZ centerZ, ref double cutHeight,
            ref double angle, CalculatedOutterProfile calculated, bool currentintersectionIsTopBottom,
            Curve toBottomCurve, Curve centerLine, Line noggingCenterJoinsToThis, TotalFrame frame,
            XYZ frameBottomToTopDirection,
            XYZ neededCurveDirection,
            XYZ arrayDirection,
            string topBottomTag,
            double blockingB,
            bool rotateBySlope,
            StudType studType,
            bool currentIntersectionIsSlopedHeaderSill,
            bool isAttachedToOpening
            )
        {
            try
            {
                // angle starts at 0, and the old value is kept to restore it if the angle step
                // fails. cutHeight is not reset, so when no branch sets it the caller's value
                // stays, subject to the half-width rule at the end.
                var previousAngle = angle;
                angle = 0;

                // The nearest profile hit on the vertical through tstPoint is compared with
                // centerZ after both are projected onto the plane PlaneUtils builds from
                // StartToEndDirection and frameBottomToTopDirection. Only distances below 1 are
                // taken, and the sign is negative when the step from the hit to centerZ points
                // along bottom-to-top. Example: a hit 0.05 below centerZ gives −0.05.
                var verticalLine = LineUtils.NewLineUnbound(tstPoint, frameBottomToTopDirection);

                var intersectionsSegment = calculated.GetIntersections(verticalLine);
                if (intersectionsSegment != null)
                {
                    var topOrBottomNode =
                        intersectionsSegment.OrderBy(x => x.Point.DistanceTo(tstPoint)).ToList()[0]
                            .Point;

                    var plane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                        frameBottomToTopDirection, XYZ.Zero);

                    var rp = ProjectionUtils.PointProjectionOnPlane(plane, topOrBottomNode);
                    var cp = ProjectionUtils.PointProjectionOnPlane(plane, centerZ);

                    var result = rp.DistanceTo(cp);

                    if (result < 1)
                    {
                        cutHeight = result;

                        if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(rp, cp),
                            frameBottomToTopDirection))
                        {
                            cutHeight = -cutHeight;
                        }
                    }
                }

                try
                {
                    toBottomCurve.MakeUnbound();
                }
                catch
                {
                   
                }

                // The intersections of the unbound side line with the profile feed both the
                // plate-end cut and the angle step.
                intersectionsSegment = calculated.GetIntersections((toBottomCurve as Line), false);

                // This branch depends only on the caller's plate flag. Otherwise only a sloped
                // header/sill end is recomputed, and any other end keeps the vertical-line
                // estimate.
                if (currentintersectionIsTopBottom)
                {
                    try
                    {
                        // A plate end takes the step-two route when every hit is a plate or when
                        // the nearest hit is not tagged SIDE. Otherwise the nearest hit tagged
                        // SIDE is used.
                        var isTopBottom = intersectionsSegment.All(x => x.Seg.IsBottomOrTopPlate());

                        if (!isTopBottom)
                        {
                            isTopBottom = intersectionsSegment
                                              .OrderBy(x => x.Point.DistanceTo(tstPoint))
                                              .FirstOrDefault().Seg.TMP_TAG != "SIDE";
                        }

                        if (!isTopBottom)
                        {
                            var sideVertical = intersectionsSegment
                                .FindAll(x => x.Seg.TMP_TAG == "SIDE").OrderBy(x => x.Point.DistanceTo(tstPoint))
                                .ToList()[0];

                            if (sideVertical != null)
                            {
                                // SIDE case: the vertical line through the side curve's start is
                                // crossed with the extended centre and with
                                // noggingCenterJoinsToThis. cutHeight is the distance between the
                                // two crossings, negated when that step points down. With top
                                // plates it becomes half of
                                // GetLastConnectableElementFlangeTopPlate divided by the cosine of
                                // the minimum angle to StartToEnd, minus that distance. Example: a
                                // value of 0.2, angle 0 and distance 0.04 give 0.1 − 0.04 = 0.06.
                                var secondLine = LineUtils.NewLineUnbound(sideVertical.C.GetEndPoint(0),
                                    frameBottomToTopDirection);
                                var noggingCenterExtended = CurveUtils.MakeUnbound(centerLine);
                                var noggingCenterZinteect =
                                    IntersectionUtils.GetIntersectPointFirst(secondLine, noggingCenterExtended);


                                var secondLine2 = LineUtils.NewLineUnbound(noggingCenterJoinsToThis.GetEndPoint(0),
                                    noggingCenterJoinsToThis.Direction);

                                var ftopRight =
                                    IntersectionUtils.GetIntersectPointFirst(secondLine, secondLine2);

                                var dTopLeftTopright = noggingCenterZinteect.DistanceTo(ftopRight);


                                cutHeight = noggingCenterZinteect.DistanceTo(sideVertical.Point);
                                cutHeight = dTopLeftTopright;

                                if (VectorUtils.IsVectorsEqual(
                                    VectorUtils.GetVector(noggingCenterZinteect, ftopRight),
                                    frameBottomToTopDirection.Negate()))
                                {
                                    cutHeight = -cutHeight;
                                }

                                if (frame.GetTopPlateCount() > 0)
                                {
                                    var topPlateWith = frame.GetLastConnectableElementFlangeTopPlate(doc) / 2 /
                                                       Math.Cos(AngleUtils.GetMinAngle(
                                                           frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                                                           noggingCenterJoinsToThis.Direction));

                                    cutHeight = topPlateWith - dTopLeftTopright;
                                }
                            }
                        }
                        else if (intersectionsSegment.Count > 0) //step two
                        {
                            // Step two: the nearest hit's curve, made unbound, is cut by a ray
                            // along noggingCenterJoinsToThis. cutHeight is the distance from that
                            // point to tstPoint, measured with arrayDirection by
                            // PointUtils.GetDistance. It is negated when the step from that point
                            // to tstPoint points along arrayDirection. No intersection leaves
                            // cutHeight as it was.
                            var sideVertical =
                                intersectionsSegment.OrderBy(x => x.Point.DistanceTo(tstPoint)).ToList()[0];

                            if (sideVertical != null)
                            {
                                var edge = sideVertical.C as Line;

                                var direction = noggingCenterJoinsToThis.GetEndPoint(0);
                                var ray = LineUtils.NewLineUnbound(direction, noggingCenterJoinsToThis.Direction);

                                edge = LineUtils.MakeLineUnbound(edge);


                                var inner =
                                    IntersectionUtils.GetIntersectPointFirst(
                                        edge, ray);
                                if (inner != null)
                                {
                                    cutHeight = PointUtils.GetDistance(inner, tstPoint, arrayDirection, 0);
                                    if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(inner, tstPoint),
                                        arrayDirection))
                                    {
                                        cutHeight = -cutHeight;
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else if (currentIntersectionIsSlopedHeaderSill)
                {
                    //cutting in the middle of the wall
                    intersectionsSegment = calculated.GetIntersections((toBottomCurve as Line), true);

                    // Keeps only the sloped header/sill hits and uses the same ray construction as
                    // step two. The full list is fetched again afterwards for the angle step.
                    intersectionsSegment = intersectionsSegment
                        .Where(x => x.Seg.TMP_TAG == GLOBAL_PARAMETERS.SlopedHeaderSill).ToList();

                    if (intersectionsSegment.Any())
                    {
                        var sideVertical = intersectionsSegment.OrderBy(x => x.Point.DistanceTo(tstPoint)).ToList()[0];

                        if (sideVertical != null)
                        {
                            var edge = sideVertical.C as Line;

                            var direction = noggingCenterJoinsToThis.GetEndPoint(0);
                            var ray = LineUtils.NewLineUnbound(direction, noggingCenterJoinsToThis.Direction);

                            edge = LineUtils.MakeLineUnbound(edge);


                            var inner =
                                IntersectionUtils.GetIntersectPointFirst(
                                    edge, ray);
                            if (inner != null)
                            {
                                cutHeight = PointUtils.GetDistance(inner, tstPoint, arrayDirection, 0);
                                if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(inner, tstPoint),
                                    arrayDirection))
                                {
                                    cutHeight = -cutHeight;
                                }
                            }
                        }
                    }


                    // The angle step therefore sees every hit, not only the sloped header/sill
                    // ones.
                    intersectionsSegment = calculated.GetIntersections((toBottomCurve as Line), true);
                }

                try
                {
                    // The hits are sorted by distance from tstPoint, and the nearest one's curve
                    // sets the angle. It is replaced by noggingCenterJoinsToThis when the nearest
                    // hit lies farther than both 2 and 1.5 × blockingB. It is also replaced when
                    // several hits tie at that distance and any hit runs parallel to
                    // noggingCenterJoinsToThis. Example: blockingB 2 makes the limit 3, so a hit
                    // at 2.5 is kept. An empty list restores the earlier angle.
                    var intersectionsClose = intersectionsSegment.Select(intersecting =>
                        new
                        {
                            intersecting = intersecting,
                            distance = intersecting.Point.DistanceTo(tstPoint)
                        }).OrderBy(a => a.distance).Select(a => new { Distance = a.distance, Segment = a.intersecting }).ToList();

                    var result = intersectionsClose.First().Segment.C;

                    if (intersectionsClose.First().Distance > 2 && intersectionsClose.First().Distance > blockingB*1.5)
                    {
                        result = noggingCenterJoinsToThis;
                    }
                    else if (intersectionsClose.Count > 1)
                    {
                        var distSame = intersectionsClose.FindAll(x =>
                            DoubleUtilities.IsDoublesEqual(x.Distance, intersectionsClose.First().Distance));
                        if (distSame.Count > 1 && intersectionsClose.Any(x =>
                                VectorUtils.IsVectorsEqualAnySide(x.Segment.C.GetVectorOfCurve(),
                                    noggingCenterJoinsToThis.GetVectorOfCurve())))
                        {
                            result = noggingCenterJoinsToThis;
                        }
                    }

                    angle = GetAngle(neededCurveDirection, result, frameBottomToTopDirection,
                        frame.CommonWallFrameInfo.FrameV.Normal,
                        rotateBySlope, studType, out double angleOnZPlane);
                }
                catch
                {
                    angle = previousAngle;
                }
            }
            catch
            {
              
            }

            // Runs after any swallowed error as well. A cut of half the piece width or more is
            // dropped. Example: with blockingB 0.15, a cutHeight of −0.08 gives 0.08 ≥ 0.075, so
            // it becomes 0.
            if (DoubleUtilities.IsMoreOrEqual(Math.Abs(cutHeight), blockingB / 2))
            {
                cutHeight = 0;
            }

            return null;
        }

        /// <summary>
        /// End angle for a nogging meeting curve c. BeamCreator.GetSlope supplies the slope and
        /// angleOnZPlane. For non-vertical nogging types with DIAGONAL_NOGGINGS on, the slope is
        /// replaced by GetStartSlopeNewWay, while angleOnZPlane keeps the value from GetSlope. A
        /// slope whose magnitude equals 2π or π/2, or any error, returns 0.
        /// </summary>
        public static double GetAngle(XYZ neededCurveDirection, Curve c, XYZ frameBottomToTopDirection, XYZ normal, bool rotateBySlope, StudType studType, out double angleOnZPlane)
        {
            angleOnZPlane = 0;
            try
            {
                var slope = BeamCreator.GetSlope(c.GetVectorOfCurve(), neededCurveDirection,
                    frameBottomToTopDirection, rotateBySlope, out angleOnZPlane);

                if (DIAGONAL_NOGGINGS && !StudTypeUtilities.IsVerticalNogging(studType ))
                {
                    slope = GetStartSlopeNewWay(neededCurveDirection, c.GetVectorOfCurve(), normal, rotateBySlope);
                }

                
                if (!DoubleUtilities.IsDoublesEqual(Math.Abs(slope), 2 * Math.PI) &&
                    !DoubleUtilities.IsDoublesEqual(Math.Abs(slope), Math.PI / 2))
                {
                    return slope;
                }


            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// min is the minimum angle between currentDirection and either nextDirection or, when
        /// measuring from the perpendicular, nextDirection crossed with normal. Its sign comes from
        /// the angle on the plane about normal from currentDirection to nextDirection: above π/2,
        /// the result is negated. Example: a plane angle of 2.0 returns −min, before the ±90 rule
        /// is applied.
        /// </summary>
        public static double GetStartSlopeNewWay(XYZ currentDirection, XYZ nextDirection, XYZ normal, bool rotateBySlope, bool isTopBottomPlateAngleFromPerpendicular = false, bool specialCase = false)
        {
            var nDir = nextDirection;

            var curDireciton = currentDirection;


            XYZ perpPankeCutt = nextDirection;

            if (isTopBottomPlateAngleFromPerpendicular)
            {
                perpPankeCutt = nDir.CrossProduct(normal);
            }


            var min = AngleUtils.GetMinAngle(perpPankeCutt, curDireciton);

            // specialCase flips nextDirection to whichever sense makes its angle to
            // currentDirection match min, so the plane angle for the sign is measured from that
            // sense.
            if (isTopBottomPlateAngleFromPerpendicular == false && specialCase)
            {
                if (curDireciton.AngleTo(nextDirection).IsDoublesEqual(min) == false)
                {
                    if (curDireciton.AngleTo(nextDirection.Negate()).IsDoublesEqual(min))
                    {
                        nextDirection = nextDirection.Negate();
                    }
                }
            }

            var angle = curDireciton.AngleOnPlaneTo(nextDirection, normal);

            // Without rotateBySlope, min is recomputed with the directions flattened to Z = 0, so
            // vertical components no longer affect its size. The sign still comes from the plane
            // angle computed before flattening.
            if (rotateBySlope == false)
            {
                nDir = nDir.GetXYZWithZ(0);
                curDireciton = curDireciton.GetXYZWithZ(0);
                perpPankeCutt = nextDirection.GetXYZWithZ(0);
                min = AngleUtils.GetMinAngle(perpPankeCutt, curDireciton);
                min = AngleUtils.GetMinAngle(perpPankeCutt, curDireciton);
            }

            if ((angle > 0 && angle > (Math.PI / 2)) || angle > Math.PI * 1.5)
            {
                min = -min;
            }

            min = SpecialCase90Degree(min);

            return min;
        }

        /// <summary>
        /// Forces a slope of ±90 degrees to 0 unless the global state is a roof. Each of the three
        /// SlopeNewWay helpers passes its result through this method.
        /// </summary>
        private static double SpecialCase90Degree(double slope)
        {
            //special case, in case curves are 90 degree, sketch up exports angle as 180.
            //makes issues for rotation on Y axis
            //cast it to zero , especially while we have level 0.255 anyway
            if (slope.Is90OrMinus90Angle() && GLOBAL_STATE.IsRoof() == false)
            {
                //180 is exactly opposite
                //direction of wall might not be as direction of curve,
                //but it won`t be exactly 90 otherwise its corner and separate room for who kno what
                //angle at some point would be large or small for sure
                
                slope = 0;
            }

            return slope;
        }

        /// <summary>
        /// The real angle between segCurrentVec (or its cross with normal) and segNextVec becomes π
        /// minus that angle, then is folded into ±π/2 using below180. Example: a real angle of 2.5
        /// gives π − 2.5 ≈ 0.64. Without below180 and under π/2, it becomes −0.64, flips when
        /// segCurrentVec does not point to segNextVec's side, and is negated on return.
        /// </summary>
        public static double GetEndSlopeNewWay(XYZ segCurrentVec, XYZ segNextVec, bool rotateBySlope, XYZ normal, bool isTopBottomPlateAngleFromPerpendicular=false)
        {
            var segment1Vec = segCurrentVec;
            
            if (isTopBottomPlateAngleFromPerpendicular )
            {
                segment1Vec = segCurrentVec.CrossProduct(normal);
            }
            var angle = AngleUtils.GetRealAngle(segment1Vec, segNextVec);

            // Without rotateBySlope, both vectors are flattened to Z = 0, and the perpendicular is
            // always taken against BasisZ, whatever isTopBottomPlateAngleFromPerpendicular says.
            if (rotateBySlope == false)
            {
                segNextVec = segNextVec.GetXYZWithZ(0);
                segCurrentVec = segCurrentVec.GetXYZWithZ(0);

                    segment1Vec = segCurrentVec.CrossProduct(XYZ.BasisZ);

                angle = AngleUtils.GetRealAngle(segment1Vec, segNextVec);
            }

            // below180 holds when the counter-clockwise angle about normal from segNextVec to the
            // reversed segCurrentVec exceeds π. With rotateBySlope off, it is measured on the
            // flattened vectors.
            bool below180 = segNextVec.AngleOnPlaneTo(segCurrentVec.Negate(), normal) > Math.PI;

            angle = Math.PI - angle;

            if (below180)
            {
                if (angle > Math.PI / 2)
                {
                    angle = Math.PI - angle;
                }
            }
            else
            {
                if (angle > Math.PI / 2)
                {
                    angle = -(Math.PI - angle);
                }
                else
                {
                    angle = -angle;
                }
            }

            if (VectorUtils.IsVectorPointingToSide(segCurrentVec, segNextVec) == false)
            {
                angle = -angle;
            }

            //special case, in case curves are 90 degree, sketch up exports angle as 180.
            //makes issues for rotation on Y axis
            //cast it to zero , especially while we have level 0.255 anyway
            //must happen for normal for regular studs as well!!!!
            angle = SpecialCase90Degree(angle);

            return -angle;
        }

        /// <summary>
        /// min is the minimum angle between currentFacing and nextDirection. nextDirection is first
        /// reversed if needed so that it points to the facing's side. The result is negative when
        /// the angle about normal from the facing to it is π or more. A section that BeamCreator
        /// reports as rotated by ±180 swaps that sign test.
        /// </summary>
        public static double GetStudSlopeNewWay(XYZ nextDirection, XYZ normal, XYZ currentFacing, Element currentElement)
        {
            var faceDir = currentFacing; //element.FacingOrientation
            var min = AngleUtils.GetMinAngle(faceDir, nextDirection);

            var next = nextDirection;

            if (VectorUtils.IsVectorPointingToSide(nextDirection, faceDir) == false)
            {
                next = next.Negate();
            }

            bool below180 = faceDir.AngleOnPlaneTo(next, normal) < Math.PI;


            if (BeamCreator.Is180OrMinus180SectionRotation(currentElement))
            {
                below180 = !below180;
            }

            if (below180 == false)
            {
                min = -min;
            }

            //special case, in case curves are 90 degree, sketch up exports angle as 180.
            //makes issues for rotation on Y axis
            //cast it to zero , especially while we have level 0.255 anyway
            min = SpecialCase90Degree(min);

            return min;
        }
    }
}

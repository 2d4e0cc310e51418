/*
 * Finds where a diagonal brace should end once its start has been picked on a framing member of a
 * wall frame. GetBraceEndInfo lengthens the picked member's curve slightly with LengthenBraceLine
 * and intersects it with frame members of the other orientation. It keeps the candidate closest to
 * the picked point and records it, together with an in-plane side vector, in a
 * BracingPickedPointInfo. BracingManager's offset methods read those side vectors and segment
 * types to shift the brace endpoints.
 */
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingStuds;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MideLia.Revit.FramingExtensions4D.Classes.EnumsTypes;
using MideLia.CommonControls;
using MideLia.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public static class BracingPickedPointInfoUtils
    {
        /// <summary>
        /// Adds 0.01 at each end via LengthenLine before the curve is intersected in
        /// GetBraceEndInfo.
        /// </summary>
        public static Line LengthenBraceLine(Line line) {
            double delta = 0.01;
            return MideLia.Geometry.LineUtils.LengthenLine(line, delta, delta);
        }
        /// <summary>
        /// Returns null when startStudDummy is null or when an exception occurs before the result
        /// is created. Otherwise the returned info leaves its intersection fields unset when no
        /// candidate is found. PickedSegmentType follows isStartHorizontal, while
        /// ClosestIntersectingSegmentType names the other orientation.
        /// </summary>
        public static BracingPickedPointInfo GetBraceEndInfo(Document doc, XYZ startStudPickedPoint, TotalFrame totalWallFrame, Curve startStudLc, bool isStartHorizontal, Plane wallPlane, XYZ vectorBetweenPicked2D, LineBeamAndSegmentUID startStudDummy, BracingInfo braceSettings) {
            BracingPickedPointInfo endInfo = null;
            try {
                if(startStudDummy != null) {
                    Curve selectedStudLc = startStudLc;
                    // Only straight lines are lengthened; other curve types are intersected as
                    // given.
                    if(selectedStudLc is Line) {
                        selectedStudLc = LengthenBraceLine(selectedStudLc as Line);
                    }
                    endInfo = new BracingPickedPointInfo(startStudDummy);
                    if(isStartHorizontal) { // if bracing should end at vertical beam but also be found first and from right/left side
                        endInfo.PickedSegmentType = BracePickedType.Horizontal;
                        // A horizontal start looks for vertical members crossing the picked line.
                        List<LineBeamAndSegmentUID> allH = totalWallFrame.GetVerticalLinesAndBeams(doc);
                        List<LineBeamAndSegmentUID> intersectingH = allH.FindAll(x => x != null && x.SegmentLine != null &&
                            x.SegmentLine.GetCurvesIntersectionPoint(selectedStudLc) != null);
                        List<LineBeamAndSegmentUID> sameSidedH = new List<LineBeamAndSegmentUID>();
                        // Corner braces accept crossings on either side of the picked point.
                        // Ordinary braces keep only members whose first endpoint lies on the pick
                        // vector's side along the frame's left-to-right axis.
                        if(braceSettings.IsCornerBrace) {
                            sameSidedH = intersectingH.FindAll(x => x.SegmentLine != null);
                        } else {
                            sameSidedH = intersectingH.FindAll(x => x.SegmentLine != null &&
                                        (totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight.PickVector(startStudPickedPoint.GetVectorOnPlane(x.SegmentLine.GetEndPoint(0), wallPlane)).IsVectorsEqual(vectorBetweenPicked2D)));

                            // If nothing lies on the pick side, members on the opposite side are
                            // used instead.
                            if(sameSidedH.Count == 0) {
                                // if none on the same side - pick the opposite
                                sameSidedH = intersectingH.FindAll(x => x.SegmentLine != null &&
                                        (totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight.PickVector(startStudPickedPoint.GetVectorOnPlane(x.SegmentLine.GetEndPoint(0), wallPlane)).IsVectorsEqual(vectorBetweenPicked2D.Negate())));

                            }

                        }
                        double closestDistance = double.MaxValue;
                        LineBeamAndSegmentUID closestIntersection = null;
                        XYZ horizontalPlatePickedToSideVector = XYZ.Zero;

                        // When no vertical member crosses the picked line, candidates come from
                        // vertical segments whose bottom or top is the picked segment, filtered by
                        // side for ordinary braces. Every beam of each such segment is added as a
                        // line with StudType.INVALID, and a segment whose beams cannot be read is
                        // skipped.
                        if(intersectingH.Count == 0) {
                            // find by interesecting with segments
                            var blVSegmentsOnSide = totalWallFrame.GetVerticalSegmentsSortedFromStart(doc, null, true, true, false, true, false, false);
                            var affectedSegments = blVSegmentsOnSide.FindAll(x => x.BottomUID == startStudDummy.SegmentUID || x.TopUID == startStudDummy.SegmentUID);
                            var affectedSegmentsSameSide = affectedSegments;
                            if(braceSettings.IsCornerBrace == false) {
                                affectedSegmentsSameSide = affectedSegments.FindAll(x =>
                                    totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight.PickVector( startStudPickedPoint.GetVectorOnPlane(x.ProfileCurve.GetStartPoint(), wallPlane)).IsVectorsEqual(vectorBetweenPicked2D));
                            }
                            foreach (VerticalFrameSegment item in affectedSegmentsSameSide) {
                                try {
                                    foreach (FamilyInstance beam in item.GetAllBeams(doc)) {
                                        sameSidedH.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLine(), item.UID, beam,StudType.INVALID));
                                    }
                                } catch {
                                }
                            }

                        }
                        // The closest candidate wins by in-plane 2D distance from the picked point
                        // to the candidate's first endpoint, and its side vector is captured at
                        // the same time. The strict comparison keeps the earlier candidate on
                        // ties.
                        foreach (LineBeamAndSegmentUID item in sameSidedH) {
                            if(item.SegmentLine != null) {
                                double distanceFromPickedPoint = ProjectionUtils.PointProjectionOnPlane(wallPlane, item.SegmentLine.GetEndPoint(0)).Get2DDistance(startStudPickedPoint);
                                if(distanceFromPickedPoint < closestDistance) {
                                    closestDistance = distanceFromPickedPoint;
                                    closestIntersection = item;
                                    horizontalPlatePickedToSideVector = totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight.PickVector(
                                    startStudPickedPoint.GetVectorOnPlane(item.SegmentLine.GetEndPoint(0), wallPlane));
                                }
                            }
                        }
                        // The side vector found against vertical members is stored as
                        // VerticalStudPickedToSideVector, which BracingManager reverses when
                        // offsetting along horizontal members.
                        if(closestIntersection != null) {
                            endInfo.IntersectionPoint = selectedStudLc.GetCurvesIntersectionPoint(closestIntersection.SegmentLine);
                            endInfo.ClosestIntersectingSegment = closestIntersection;
                            endInfo.ClosestIntersectingSegmentType = BracePickedType.Vertical;
                            endInfo.VerticalStudPickedToSideVector = new MideLia.Revit.Extentions.Serialization.XYZ(horizontalPlatePickedToSideVector);
                        }

                    } else {
                        // if bracing should end at horizontal beam but also be found first and from top like horizontal

                        endInfo.PickedSegmentType = BracePickedType.Vertical;
                        // A vertical start looks for horizontal members crossing it, with no side
                        // filtering for either corner or ordinary braces.
                        List<LineBeamAndSegmentUID> allV = totalWallFrame.GetHorizontalLinesAndBeams(doc, true, true, false, true);
                        List<LineBeamAndSegmentUID> intersectingV = allV.FindAll(x => x != null && x.SegmentLine != null &&
                            x.SegmentLine.GetCurvesIntersectionPoint(selectedStudLc) != null);

                        // sort by closest
                        XYZ verticalStudPickedToSideVector = XYZ.Zero;
                        double closestDistance = double.MaxValue;
                        LineBeamAndSegmentUID closestIntersection = null;
                        // Distance here is the full 3D distance from the picked point to its
                        // projection on each line. The recorded side vector is the direction
                        // toward that projection, flattened onto the wall plane and taken through
                        // PickVector against the frame's bottom-to-top vector.
                        foreach (LineBeamAndSegmentUID item in intersectingV) {
                            XYZ projOnItem = ProjectionUtils.GetPointProjected(item.SegmentLine, startStudPickedPoint);
                            double distanceFromPickedPoint = projOnItem.DistanceTo(startStudPickedPoint);
                            if(distanceFromPickedPoint < closestDistance) {
                                closestDistance = distanceFromPickedPoint;
                                closestIntersection = item;
                                verticalStudPickedToSideVector = totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop.PickVector(
                                VectorUtils.GetVectorOnPlane(VectorUtils.GetVector(startStudPickedPoint, projOnItem), wallPlane));
                            }
                        }
                        // Stored as HorizontalPlatePickedToSideVector, which BracingManager
                        // reverses to shift endpoints vertically and to orient corner-brace ends.
                        if(closestIntersection != null) {
                            endInfo.IntersectionPoint = selectedStudLc.GetCurvesIntersectionPoint(closestIntersection.SegmentLine);
                            endInfo.ClosestIntersectingSegment = closestIntersection;
                            endInfo.ClosestIntersectingSegmentType = BracePickedType.Horizontal;
                            endInfo.HorizontalPlatePickedToSideVector = new MideLia.Revit.Extentions.Serialization.XYZ(verticalStudPickedToSideVector);
                        }


                    }
                }

            } catch {
            }
            return endInfo;
        }
    }
}

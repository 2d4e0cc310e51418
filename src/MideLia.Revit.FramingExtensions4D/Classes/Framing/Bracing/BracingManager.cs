/*
 * Turns picked brace endpoints into offset endpoints and keeps the list of diagonal braces placed
 * in a wall frame. The two static offset methods take the raw start and end points by ref. They
 * move each point away from the framing member it was picked on, using the frame's bottom-to-top
 * vector, beam directions, and the side vectors stored in BracingPickedPointInfo values such as
 * those built by GetBraceEndInfo. An instance holds straight and corner BracingInfo settings plus
 * the Braces list. Its lookups catch exceptions per brace, so one failing brace does not stop the
 * rest.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Geometry;
using MideLia.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing {
    public class BracingManager {
        public BracingInfo BracingSettings { get; set; }
        public BracingInfo CornerBracingSettings { get; set; }
        /// <summary>
        /// Initialised empty so iteration works before any brace is added; the parameterless
        /// constructor leaves both settings null, and the lookups below still tolerate Braces being
        /// set to null.
        /// </summary>
        public List<DiagonalFrameSegment> Braces { get; set; } = new List<DiagonalFrameSegment>();
        public BracingManager() {

        }
        public BracingManager(BracingInfo bracingInfo,BracingInfo cornerBracingInfo) {
            BracingSettings = bracingInfo;
            CornerBracingSettings = cornerBracingInfo;
        }
        /// <summary>
        /// Shifts startWithOffset and endWithOffset off the framing lines they were picked on, with
        /// distances taken from bracingSettings. The start is moved first because corner-brace end
        /// placement measures from the already offset start. Any exception is caught and ignored,
        /// so the refs keep whatever shifts were applied before it.
        /// </summary>
        public static void ApplyBraceOffsets( TotalFrame totalWallFrame, XYZ vectorBetweenPicked, XYZ vectorBetweenPicked2D, BracingPickedPointInfo startInfo, BracingPickedPointInfo endInfo,
            ref XYZ startWithOffset, ref XYZ endWithOffset, FamilyInstance startBeamV,FamilyInstance startBeamH, FamilyInstance endBeamV,FamilyInstance endBeamH, BracingInfo bracingSettings, bool braceDrawDirectionIsFromTopToBottom) {
            try {
                double offsetUsedBottom = bracingSettings.VerticalOffset;
                XYZ systemBottomToUpVector = totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop;
                var startSegmentType = startInfo.PickedSegmentType;

                // Corner braces use HorizontalOffset even for a start on a vertical member, so
                // both start cases share one distance.
                if(bracingSettings.IsCornerBrace) {
                    offsetUsedBottom = bracingSettings.HorizontalOffset;
                }
                // if directed down or it is an extra line near WBT bottom

                bool drawDirectionIsFlippedDown = ( systemBottomToUpVector.DotProduct(vectorBetweenPicked) < 0 ) || 
                    ( bracingSettings.IsCornerBrace && braceDrawDirectionIsFromTopToBottom );

                // drawDirectionIsFlippedDown is true when the pick vector points against the
                // frame's bottom-to-top vector, as when dragging from a top plate to a bottom
                // plate, or, for a corner brace, when it is drawn top to bottom.
                if(startSegmentType == BracePickedType.Horizontal) {
                    XYZ toPointSide = LocationUtils.GetVectorOfElementLocationLine(startBeamH);

                    // Orients the plate direction toward the end point: a negative dot product
                    // with the in-plane pick vector means the plate line runs away from the end,
                    // so it is reversed.
                    if(toPointSide.DotProduct(vectorBetweenPicked2D) < 0) {
                        toPointSide = toPointSide.Negate();
                    }

                    // Corner braces discard that orientation and use the reversed stored stud side
                    // vector instead, taken through PickVector against the plate's direction.
                    if(bracingSettings.IsCornerBrace) {
                        toPointSide = startInfo.VerticalStudPickedToSideVector.GetXYZ().Negate();
                        toPointSide = LocationUtils.GetVectorOfElementLocationLine(startBeamH).PickVector(toPointSide);
                    }

                    startWithOffset = startWithOffset +
                        ( toPointSide * bracingSettings.HorizontalOffset );

                } else if(startSegmentType == BracePickedType.Vertical) {
                    // A start on a vertical member moves up the frame, or down when the draw
                    // direction is flipped, by offsetUsedBottom.
                    XYZ toPointSide = systemBottomToUpVector;

                    if(drawDirectionIsFlippedDown) {
                        toPointSide = systemBottomToUpVector.Negate();
                    }
                    // For corner braces the reversed stored plate side vector replaces the up or
                    // down choice.
                    if(bracingSettings.IsCornerBrace) {
                        toPointSide = startInfo.HorizontalPlatePickedToSideVector.GetXYZ().Negate();
                    }

                    startWithOffset = startWithOffset +
                        ( toPointSide * offsetUsedBottom );
                }

                // Corner-brace ends are projected onto the unbounded line of the start's
                // horizontal beam, then lifted off it along sideVertical.
                if(bracingSettings.IsCornerBrace) {
                    if(bracingSettings.CornerBracePlacementType == CornerBracePlacementType.FixedSlope) {
                        Curve vertLocCurve = endBeamV.GetLocationCurveCurve();
                        XYZ projectedSideVer = ProjectionUtils.GetPointProjected(CurveUtils.MakeUnbound(vertLocCurve), startWithOffset);
                        double horLen = MideLia.Geometry.PointUtils.GetDistance(startWithOffset, projectedSideVer, 0);
                        // Example: if the offset start lies 2 from the end stud's line and SafeTan
                        // gives 1, the rise is 2. If the foot of that projection lies 0.5 from
                        // where the plate and stud lines cross, 0.5 is added to give 2.5. The
                        // added distance is unsigned.
                        double verOffsetFromFixedSlope = horLen * DoubleUtilities.SafeTan(bracingSettings.CornerBraceSlope);
                        XYZ interseWithHor = CurveUtils.MakeUnbound(startBeamH.GetLocationCurveCurve()).GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(vertLocCurve));
                        if(interseWithHor != null) {
                            double fromMeddleToIntersection = MideLia.Geometry.PointUtils.GetDistance(interseWithHor, projectedSideVer, 0);
                            verOffsetFromFixedSlope += fromMeddleToIntersection;
                        }
                        XYZ sideVertical = systemBottomToUpVector;
                        if(drawDirectionIsFlippedDown) {
                            sideVertical = systemBottomToUpVector.Negate();
                        }
                        // When present, the stored plate side vector overrides the frame's up or
                        // down choice.
                        if(startInfo.HorizontalPlatePickedToSideVector != null) {
                            sideVertical = startInfo.HorizontalPlatePickedToSideVector.GetXYZ().Negate();
                        }
                        endWithOffset = ProjectionUtils.GetPointProjected(
                            CurveUtils.MakeUnbound(startBeamH.GetLocationCurveCurve()), endWithOffset)
                            + sideVertical * verOffsetFromFixedSlope;
                    } else {
                        XYZ sideVertical = systemBottomToUpVector;
                        if(drawDirectionIsFlippedDown) {
                            sideVertical = systemBottomToUpVector.Negate();
                        }
                        if(startInfo.HorizontalPlatePickedToSideVector != null) {
                            sideVertical = startInfo.HorizontalPlatePickedToSideVector.GetXYZ().Negate();
                        }
                        endWithOffset = ProjectionUtils.GetPointProjected(
                            CurveUtils.MakeUnbound(startBeamH.GetLocationCurveCurve()), endWithOffset)
                            + sideVertical * bracingSettings.VerticalOffset;
                    }
                } else if(endInfo.PickedSegmentType == BracePickedType.Horizontal) {
                    // An ordinary brace ending on a horizontal member moves along it toward the
                    // start, mirroring the start case because the pick vector is negated in the
                    // test.
                    XYZ toPointSide = LocationUtils.GetVectorOfElementLocationLine(endBeamH);
                    if(toPointSide.DotProduct(vectorBetweenPicked2D.Negate()) < 0) {
                        toPointSide = toPointSide.Negate();
                    }
                    endWithOffset = endWithOffset + ( toPointSide * bracingSettings.HorizontalOffset );
                } else if(endInfo.PickedSegmentType == BracePickedType.Vertical) {
                    // An ordinary brace ending on a vertical member moves the opposite way to a
                    // vertical start: down when unflipped, up when flipped, so both ends shift
                    // toward each other.
                    XYZ toPointSide = systemBottomToUpVector.Negate();
                    if(drawDirectionIsFlippedDown) {
                        toPointSide = systemBottomToUpVector;
                    }
                    endWithOffset = endWithOffset + ( toPointSide * offsetUsedBottom );
                }
            } catch {
            }
        }

        /// <summary>
        /// Variant for braces between support curves rather than placed beam instances. Every shift
        /// comes from the side vectors stored in startInfo and endInfo rather than from plate
        /// direction tests. The draw-direction flag applies whether or not the brace is a corner
        /// brace, and fixed-slope end placement runs whenever CornerBracePlacementType is
        /// FixedSlope. Exceptions are caught and ignored as in ApplyBraceOffsets.
        /// </summary>
        public static void ApplyBraceOffsetsForSupports(TotalFrame totalWallFrame, XYZ vectorBetweenPicked, XYZ vectorBetweenPicked2D, BracingPickedPointInfo startInfo, BracingPickedPointInfo endInfo,
            ref XYZ startWithOffset, ref XYZ endWithOffset, Curve startBeamV, Curve startBeamH, Curve endBeamV, Curve endBeamH, BracingInfo bracingSettings, bool braceDrawDirectionIsFromTopToBottom) {
            try {
                double offsetUsedBottom = bracingSettings.VerticalOffset;
                XYZ systemBottomToUpVector = totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop;
                var startSegmentType = startInfo.PickedSegmentType;

                if(bracingSettings.IsCornerBrace) {
                    offsetUsedBottom = bracingSettings.HorizontalOffset;
                }
                // if directed down or it is an extra line near WBT bottom

                bool drawDirectionIsFlippedDown = ( systemBottomToUpVector.DotProduct(vectorBetweenPicked) < 0 ) ||
                     braceDrawDirectionIsFromTopToBottom;

                if(startSegmentType == BracePickedType.Horizontal) {
                    // Side vectors are read here without a null check, so startInfo must carry the
                    // one matching its picked type for the start to be moved.
                    XYZ toPointSide = startInfo.VerticalStudPickedToSideVector.GetXYZ().Negate();
                    toPointSide = VectorUtils.GetVectorOfCurve(startBeamH).PickVector(toPointSide);

                    startWithOffset = startWithOffset +
                        ( toPointSide * bracingSettings.HorizontalOffset );

                } else if(startSegmentType == BracePickedType.Vertical) {
                    XYZ toPointSide = startInfo.HorizontalPlatePickedToSideVector.GetXYZ().Negate();
                    startWithOffset = startWithOffset +
                        ( toPointSide * offsetUsedBottom );
                }

                // Uses the same fixed-slope construction as ApplyBraceOffsets, with endBeamV and
                // startBeamH given directly as curves.
                if(bracingSettings.CornerBracePlacementType == CornerBracePlacementType.FixedSlope) {
                    Curve vertLocCurve = endBeamV;
                    XYZ projectedSideVer = ProjectionUtils.GetPointProjected(CurveUtils.MakeUnbound(vertLocCurve), startWithOffset);
                    double horLen = MideLia.Geometry.PointUtils.GetDistance(startWithOffset, projectedSideVer, 0);
                    double verOffsetFromFixedSlope = horLen * DoubleUtilities.SafeTan(bracingSettings.CornerBraceSlope);
                    XYZ interseWithHor = CurveUtils.MakeUnbound(startBeamH).GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(vertLocCurve));
                    if(interseWithHor != null) {
                        double fromMeddleToIntersection = MideLia.Geometry.PointUtils.GetDistance(interseWithHor, projectedSideVer, 0);
                        verOffsetFromFixedSlope += fromMeddleToIntersection;
                    }
                    XYZ sideVertical = systemBottomToUpVector;
                    if(drawDirectionIsFlippedDown) {
                        sideVertical = systemBottomToUpVector.Negate();
                    }
                    if(startInfo.HorizontalPlatePickedToSideVector != null) {
                        sideVertical = startInfo.HorizontalPlatePickedToSideVector.GetXYZ().Negate();
                    }
                    endWithOffset = ProjectionUtils.GetPointProjected(
                        CurveUtils.MakeUnbound(startBeamH), endWithOffset)
                        + sideVertical * verOffsetFromFixedSlope;
                } else if(endInfo.PickedSegmentType == BracePickedType.Horizontal) {
                    // Non-slope ends use VerticalOffset for both member types, each along its
                    // reversed stored side vector.
                    XYZ toPointSide = endInfo.VerticalStudPickedToSideVector.GetXYZ().Negate();
                    toPointSide = VectorUtils.GetVectorOfCurve(endBeamH).PickVector(toPointSide);
                    endWithOffset = endWithOffset + ( toPointSide * bracingSettings.VerticalOffset );
                } else if(endInfo.PickedSegmentType == BracePickedType.Vertical) {
                    XYZ toPointSide = endInfo.HorizontalPlatePickedToSideVector.GetXYZ().Negate();
                    endWithOffset = endWithOffset + ( toPointSide * bracingSettings.VerticalOffset );
                }
            } catch {
            }
        }
        /// <summary>
        /// Возвращает список всех балок и прокладок.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc) {
            // Each brace is tried on its own, so a brace that throws contributes nothing while the
            // others still add their beams; a null Braces gives an empty list.
            List<FamilyInstance> retList = new List<FamilyInstance>();
            try {
                if(Braces != null) {
                    foreach (DiagonalFrameSegment item in Braces) {
                        try {
                            retList.AddRange(item.GetAllBeams(doc));
                        }catch { }
                    }
                }
            } catch {
            }
            return retList;
        }
        /// <summary>
        /// Calls RefreshB on every brace's profile curve; a brace that throws is skipped and the
        /// loop continues.
        /// </summary>
        public void RefreshB(Document doc) {
            try {
                if(Braces != null) {
                    foreach (DiagonalFrameSegment item in Braces) {
                        try {
                            item.ProfileCurve.RefreshB(doc);
                        } catch { }
                    }
                }
            } catch {
            }
        }
        /// <summary>
        /// Returns the first brace whose profile curve's beams manager reports braceUid as present.
        /// Braces with no profile curve or manager are passed over, and the result is null when
        /// none match, Braces is null, or the search throws.
        /// </summary>
        public DiagonalFrameSegment GetBraceByBeamUid(string braceUid) {
            try {
                return Braces?.Find(x => x?.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(braceUid));
            }catch { }
            return null;
        }
    }
}

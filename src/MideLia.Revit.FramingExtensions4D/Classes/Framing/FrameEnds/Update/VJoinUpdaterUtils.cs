/*
 * Writes V-join parameters onto a frame's side beam and onto the plates that meet it.
 * SetVConnectionParameters uses the side of the vertical segment to pick start or end parameters
 * and a side-plane normal from the frame's left-to-right direction. It then sets angles and the
 * START_V or END_V flag on the plates. Both plate helpers build a plane through the start point of
 * the side beam's location curve. For each of the top, bottom, top cover and bottom pad groups
 * they pick the segment closest to that plane. Each segment's beams are split into those closest
 * to the plane and the rest, and the two sets get different values.
 */
using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update {
    public static class VJoinUpdaterUtils {
        /// <summary>
        /// The side beam's own position and angle are written before the try, so they stay set even
        /// if the plate updates throw. The document is regenerated in both branches after the plate
        /// updates.
        /// </summary>
        public static void SetVConnectionParameters(EndFrameSegment verticalSegment, TotalFrame totalFrame,
            FamilyInstance sideBeam, double angleForTopBottomBeams, double angleForSideBeams, Document doc) {
            // Left side example: V_JOIN_POSITION becomes Start and V_JOIN_ANGLE_START gets
            // angleForSideBeams. The plates closest to a plane with normal LeftToRight through the
            // side beam's start get angleForTopBottomBeams and START_V true.
            if (verticalSegment.Side == FrameSide.Left) {
                FramingParameterUtils.SetParameterValue(sideBeam, GLOBAL_PARAMETERS.V_JOIN_POSITION, VJoinPosition.Start);
                FramingParameterUtils.SetParameterValue(sideBeam, GLOBAL_PARAMETERS.V_JOIN_ANGLE_START, angleForSideBeams);
                try {
                    var sidePlaneNormal = totalFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                    SetVJoinAngleForTopBotomBeamsJoiningSide(totalFrame, sideBeam, angleForTopBottomBeams, doc, sidePlaneNormal,
                        GLOBAL_PARAMETERS.V_JOIN_ANGLE_START);
                    SetVStartEndForPlates(totalFrame, sideBeam, true, doc, sidePlaneNormal, GLOBAL_PARAMETERS.START_V);
                }
                catch {
                    // ignored
                }
                DocumentRefreshUtils.RegenerateDocument(sideBeam.Document);
            }
            else {
                // Any side other than Left takes this branch, using End parameters and the negated
                // LeftToRight normal.
                FramingParameterUtils.SetParameterValue(sideBeam, GLOBAL_PARAMETERS.V_JOIN_POSITION, VJoinPosition.End);
                FramingParameterUtils.SetParameterValue(sideBeam, GLOBAL_PARAMETERS.V_JOIN_ANGLE_END, angleForSideBeams);
                try {
                    var sidePlaneNormal = totalFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
                    SetVJoinAngleForTopBotomBeamsJoiningSide(totalFrame, sideBeam, angleForTopBottomBeams, doc, sidePlaneNormal,
                        GLOBAL_PARAMETERS.V_JOIN_ANGLE_END);
                    SetVStartEndForPlates(totalFrame, sideBeam, true, doc, sidePlaneNormal, GLOBAL_PARAMETERS.END_V);
                }
                catch {
                    // ignored
                }
                DocumentRefreshUtils.RegenerateDocument(sideBeam.Document);
            }
        }

        /// <summary>
        /// Unlike the private overload, this method has no try block, so an exception from the
        /// plane or segment lookup reaches the caller. SetVConnectionParameters catches it.
        /// </summary>
        public static void SetVJoinAngleForTopBotomBeamsJoiningSide(TotalFrame totalFrame, FamilyInstance sideBeam, double angle,
            Document doc, XYZ sidePlaneNormal, string vAngleParameterName) {
            // The plane passes through endpoint 0 of the side beam's location curve. The caller's
            // normal, negated for the end side, orients it.
            var sidePlane = PlaneUtils.NewPlane(sidePlaneNormal, CurveUtils.GetEndPoint(sideBeam.GetLocationCurveCurve(), 0));

            var topLeftProfileSegmentGroup = totalFrame.TopLeftProfileSegmentGroup;
            var topRightProfileSegmentGroup = totalFrame.TopRightProfileSegmentGroup;
            // Left and right groups are searched together, so one closest segment is chosen per
            // pair. A null result is skipped later.
            var topSegmentClosest = ProfileSegmentUtils.GetSegmentClosestToPlane(sidePlane,
                topLeftProfileSegmentGroup.Segments, topRightProfileSegmentGroup.Segments);

            var bottomLeftProfileSegmentGroup = totalFrame.BottomLeftProfileSegmentGroup;
            var bottomRightProfileSegmentGroup = totalFrame.BottomRightProfileSegmentGroup;
            var bottomSegmentClosest = ProfileSegmentUtils.GetSegmentClosestToPlane(sidePlane,
                bottomLeftProfileSegmentGroup.Segments, bottomRightProfileSegmentGroup.Segments);

            var topCoverLeft = totalFrame.TopCover.LeftSegmentGroup;
            var topCoverRight = totalFrame.TopCover.RightSegmentGroup;
            var topCoverSegmentClosest = ProfileSegmentUtils.GetSegmentClosestToPlane(sidePlane,
                topCoverLeft.Segments, topCoverRight.Segments);

            var bottomPadLeft = totalFrame.BottomPad.LeftSegmentGroup;
            var bottomPadRight = totalFrame.BottomPad.RightSegmentGroup;
            var bottomPadSegmentClosest = ProfileSegmentUtils.GetSegmentClosestToPlane(sidePlane,
                bottomPadLeft.Segments, bottomPadRight.Segments);

            // Top plates, bottom plates, top cover and bottom pad each receive the same angle and
            // parameter name.
            SetVJoinAngleForTopBotomBeamsJoiningSide(topSegmentClosest, doc, angle, vAngleParameterName, sidePlane);
            SetVJoinAngleForTopBotomBeamsJoiningSide(bottomSegmentClosest, doc, angle, vAngleParameterName, sidePlane);
            SetVJoinAngleForTopBotomBeamsJoiningSide(topCoverSegmentClosest, doc, angle, vAngleParameterName, sidePlane);
            SetVJoinAngleForTopBotomBeamsJoiningSide(bottomPadSegmentClosest, doc, angle, vAngleParameterName, sidePlane);
        }

        /// <summary>
        /// Swallows any exception, so a failure on one segment does not stop the calls for the
        /// other segments.
        /// </summary>
        private static void SetVJoinAngleForTopBotomBeamsJoiningSide(ProfileSegment topSegmentClosest, Document doc, double angle,
            string vAngleParameterName, Plane sidePlane) {
            try {
                if (topSegmentClosest == null) {
                    return;
                }

                // Beams returned as closest to the plane get the angle. Every remaining beam of
                // the segment is set to 0, so any earlier angle on those beams is cleared.
                ProfileSegmentUtils.GetBeamsClosestToPlaneAndRemaining(sidePlane, topSegmentClosest, doc, out var remainingBeams)
                    .ForEach(x => FramingParameterUtils.SetParameterValue(x, vAngleParameterName, angle));

                remainingBeams.ForEach(x => FramingParameterUtils.SetParameterValue(x, vAngleParameterName, 0));
            }
            catch {
                // ignored
            }
        }


        /// <summary>
        /// SetVConnectionParameters passes true, so the beams nearest the side get the flag set and
        /// the other beams of each segment get it cleared.
        /// </summary>
        private static void SetVStartEndForPlates(TotalFrame totalFrame, FamilyInstance sideBeam, bool parameterValue,
            Document doc, XYZ sidePlaneNormal, string parameterName) {
            var sidePlane = PlaneUtils.NewPlane(sidePlaneNormal, CurveUtils.GetEndPoint(sideBeam.GetLocationCurveCurve(), 0));

            var topLeftProfileSegmentGroup = totalFrame.TopLeftProfileSegmentGroup;
            var topRightProfileSegmentGroup = totalFrame.TopRightProfileSegmentGroup;
            var topSegmentClosest = ProfileSegmentUtils.GetSegmentClosestToPlane(sidePlane,
                topLeftProfileSegmentGroup.Segments, topRightProfileSegmentGroup.Segments);

            var bottomLeftProfileSegmentGroup = totalFrame.BottomLeftProfileSegmentGroup;
            var bottomRightProfileSegmentGroup = totalFrame.BottomRightProfileSegmentGroup;
            var bottomSegmentClosest = ProfileSegmentUtils.GetSegmentClosestToPlane(sidePlane,
                bottomLeftProfileSegmentGroup.Segments, bottomRightProfileSegmentGroup.Segments);

            var topCoverLeft = totalFrame.TopCover.LeftSegmentGroup;
            var topCoverRight = totalFrame.TopCover.RightSegmentGroup;
            var topCoverSegmentClosest = ProfileSegmentUtils.GetSegmentClosestToPlane(sidePlane,
                topCoverLeft.Segments, topCoverRight.Segments);

            var bottomPadLeft = totalFrame.BottomPad.LeftSegmentGroup;
            var bottomPadRight = totalFrame.BottomPad.RightSegmentGroup;
            var bottomPadSegmentClosest = ProfileSegmentUtils.GetSegmentClosestToPlane(sidePlane,
                bottomPadLeft.Segments, bottomPadRight.Segments);

            SetVStartEndForPlates(topSegmentClosest, doc, parameterName, parameterValue, sidePlane);
            SetVStartEndForPlates(bottomSegmentClosest, doc, parameterName, parameterValue, sidePlane);
            SetVStartEndForPlates(topCoverSegmentClosest, doc, parameterName, parameterValue, sidePlane);
            SetVStartEndForPlates(bottomPadSegmentClosest, doc, parameterName, parameterValue, sidePlane);
        }

        private static void SetVStartEndForPlates(ProfileSegment segmentClosest, Document doc, string parameterName,
            bool parameterValue, Plane sidePlane) {
            try {
                if (segmentClosest == null) {
                    return;
                }

                // The returned list, named remainingBeams, holds the beams closest to the plane,
                // and leftBottom holds the rest. Closest beams get parameterValue and the others
                // get its negation.
                var remainingBeams = ProfileSegmentUtils.GetBeamsClosestToPlaneAndRemaining(sidePlane, segmentClosest, doc, out var leftBottom);
                remainingBeams.ForEach(x => FramingParameterUtils.SetParameterValue(x, parameterName, (object)parameterValue));
                leftBottom.ForEach(x => FramingParameterUtils.SetParameterValue(x, parameterName, (object)!parameterValue));
                try {
                    // Analytical values are written only when LENGTHEN_ANALYTICAL_LINES is off and
                    // the wood tool is not active. This inner try keeps the V flags already
                    // written if these writes fail.
                    if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES || GLOBAL_STATE.IsWoodTool()) {
                        return;
                    }

                    // Closest beams take the segment's LengthenAnalyticalLines0 and
                    // LengthenAnalyticalLines1 as analytical start and end.
                    foreach (var plateBeam in remainingBeams) {
                        FramingParameterUtils.SetParameterValue(plateBeam, GLOBAL_PARAMETERS.ANALYTICAL_START,
                            segmentClosest.LengthenAnalyticalLines0);
                        FramingParameterUtils.SetParameterValue(plateBeam, GLOBAL_PARAMETERS.ANALYTICAL_END,
                            segmentClosest.LengthenAnalyticalLines1);
                    }

                    // The other beams get both analytical values reset to 0.
                    foreach (var otherPlateBeam in leftBottom) {
                        FramingParameterUtils.SetParameterValue(otherPlateBeam, GLOBAL_PARAMETERS.ANALYTICAL_START, 0);
                        FramingParameterUtils.SetParameterValue(otherPlateBeam, GLOBAL_PARAMETERS.ANALYTICAL_END, 0);
                    }
                }
                catch {
                    // ignored
                }
            }
            catch {
                // ignored
            }
        }
    }
}

/*
 * Shortens a plate segment's insertion curve at the frame ends by the frame's side offsets and
 * stores the result on the segment, and checks whether a top or bottom plate segment is barred by
 * the frame's sloped or horizontal settings. ApplyFrameEndsOffset first finds which curve end lies
 * nearer the given plane, then applies the offset for the chosen side there, and with bothEnds the
 * opposite side's offset at the other end. The two plate checks only read the matching flags from
 * the frame's tool settings and pass them, with the frame vectors, to one shared test on the
 * updater base class.
 */
using System;
using MideLia.BimCore.Codes;
using MideLia.CommonControls.MBoxExV07;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.NewElementTools;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using static MideLia.GlobalConstants.GlobalConstants_A_Codes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common
{
    public static class CommonPlateUtils
    {
        /// <summary>
        /// Sets StartEndAngle, then rewrites segment.ProfileCurve and segment.Length. Each try
        /// block swallows its errors, so if the second block fails the segment keeps its old curve
        /// and length. vec is not read.
        /// </summary>
        public static void ApplyFrameEndsOffset(ProfileSegment segment, Curve insertCurve, FrameSide side, Plane plane, bool bothEnds, XYZ vec, XYZ frameStartToEndDir, TotalFrame frame)
        {
            var segmentCrvVector = insertCurve.GetVectorOfCurve();
            int indexPointToUpdate = 0;

            // Set before either try block, so the angle is stored even when the curve work below
            // fails.
            segment.StartEndAngle = AngleUtils.GetMinAngle(frameStartToEndDir, segmentCrvVector);

            var isArc = insertCurve is Arc;
            try
            {
                var start2 = CurveUtils.GetEndPoint(insertCurve, 0);
                var end2 = CurveUtils.GetEndPoint(insertCurve, 1);
                // Projects both curve ends onto the plane. The distance from each end to its
                // projection decides which end counts as the side being trimmed.
                ProfileSegmentUtils.GetCurvePointsOnPlane(out var pStart, plane, insertCurve, start2, isArc, end2, out var pEnd);

                var d0 = pStart.DistanceTo(start2);
                var d1 = pEnd.DistanceTo(end2);
                // The end that lies nearer the plane gets the offset for the given side. For
                // example, d0 = 0.0 and d1 = 2.5 pick index 0. A tie, or a failed projection,
                // leaves index 0.
                if (d0 < d1)
                {
                    indexPointToUpdate = 0;
                }
                else
                {
                    indexPointToUpdate = 1;
                }
            }
            catch { }

            try
            {
                if (side == FrameSide.Left)
                {
                    // Dividing by the cosine of the pitch gives the length along a sloped curve.
                    // For example, an offset of 0.1 at a pitch of 0.5236 radians (30°) gives 0.1 /
                    // 0.866 ≈ 0.1155.
                    var offSet = frame.GetSideOffset(FrameSide.Left) / Math.Cos(segment.Pitch);

                    // The offset is negated before it goes to LenthenCurve, so the curve is
                    // lengthened by a negative amount at that end.
                    offSet = -offSet;

                    if (indexPointToUpdate == 0)
                    {
                        insertCurve = insertCurve.LenthenCurve(offSet, 0);
                    }
                    else
                    {
                        insertCurve = insertCurve.LenthenCurve(0, offSet);
                    }

                    // With bothEnds, the far end gets the right side's offset. The argument order
                    // is swapped, so it lands on the end not touched above.
                    if (bothEnds)
                    {

                        offSet = frame.GetSideOffset(FrameSide.Right) / Math.Cos(segment.Pitch);

                        offSet = -offSet;

                        if (indexPointToUpdate == 0)
                        {
                            insertCurve = insertCurve.LenthenCurve(0, offSet);
                        }
                        else
                        {
                            insertCurve = insertCurve.LenthenCurve(offSet, 0);
                        }
                    }
                }

                // Mirrors the Left branch: the near end takes the right offset and, with bothEnds,
                // the far end takes the left offset. Any other side value leaves the curve as it
                // is.
                if (side == FrameSide.Right)
                {
                    var offSet = frame.GetSideOffset(FrameSide.Right) / Math.Cos(segment.Pitch);

                    offSet = -offSet;

                    if (indexPointToUpdate == 0)
                    {
                        insertCurve = insertCurve.LenthenCurve(offSet, 0);
                    }
                    else
                    {
                        insertCurve = insertCurve.LenthenCurve(0, offSet);
                    }

                    if (bothEnds)
                    {
                        offSet = frame.GetSideOffset(FrameSide.Left) / Math.Cos(segment.Pitch);

                        offSet = -offSet;

                        if (indexPointToUpdate == 0)
                        {
                            insertCurve = insertCurve.LenthenCurve(0, offSet);
                        }
                        else
                        {
                            insertCurve = insertCurve.LenthenCurve(offSet, 0);
                        }
                    }
                }

                // Reached only when no LenthenCurve call threw. The length is then re-read from
                // the stored curve, so it matches the trimmed geometry.
                segment.ProfileCurve.SetCurve(insertCurve);
                segment.Length = segment.ProfileCurve.GetLength();
            }
            catch { }

        }

        #region BottomPlateDisallowedBecauseOfAllowOnSlopedOrHorizontalFrameSettings
        /// <summary>
        /// A null frame or a segment with no curve returns false, which means the plate is not
        /// disallowed.
        /// </summary>
        public static bool IsBottomPlateDisallowedBecauseOfAllowOnSlopedOrHorizontalFrameSettings(
            TotalFrame frame, BottomProfileSegment segment)
        {
            if (frame == null) return false;
            if (segment?.ProfileCurve == null) return false;

            var allowOnlyOnSloped = frame.CommonWallFrameInfo.ToolsSettings.BottomPlateAllowOnlyOnSloped;
            var allowOnlyOnHorizontal = frame.CommonWallFrameInfo.ToolsSettings.BottomPlateAllowOnlyOnHorizontal;

            return FullTopBottomProfileUpdaterBase.IsPlateDisallowedBecauseOfAllowOnSlopedOrHorizontalFrameSettings(
                segment, frame.CommonWallFrameInfo.FrameV, allowOnlyOnSloped, allowOnlyOnHorizontal);
        }

        /// <summary>
        /// Same as the bottom-plate check, but it reads the top-plate flags. A null frame or a
        /// segment with no curve again returns false.
        /// </summary>
        public static bool IsTopPlateDisallowedBecauseOfAllowOnSlopedOrHorizontalFrameSettings(
            TotalFrame frame, TopProfileSegment segment)
        {
            if (frame == null) return false;
            if (segment?.ProfileCurve == null) return false;

            var allowOnlyOnSloped = frame.CommonWallFrameInfo.ToolsSettings.TopPlateAllowOnlyOnSloped;
            var allowOnlyOnHorizontal = frame.CommonWallFrameInfo.ToolsSettings.TopPlateAllowOnlyOnHorizontal;

            return FullTopBottomProfileUpdaterBase.IsPlateDisallowedBecauseOfAllowOnSlopedOrHorizontalFrameSettings(
                segment, frame.CommonWallFrameInfo.FrameV, allowOnlyOnSloped, allowOnlyOnHorizontal);
        }
        #endregion
    }
}

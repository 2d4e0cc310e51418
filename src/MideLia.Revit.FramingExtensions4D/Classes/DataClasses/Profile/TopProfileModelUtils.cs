/*
 * Brings a TopProfileModel in line with a newly computed one, then fits its outermost segments to
 * the frame ends. Recreate compares segment counts per group to decide whether segments can be
 * paired by index. UpdateTopProfileFromNeeded copies data pair by pair only when the counts agree.
 * UpdateTopBottomInnerOffset takes the segment nearest each end plane, searching both groups, and
 * lengthens or shortens it to that plane. The planes come from the frame's start and end points
 * when GLOBAL_STATE.IsWall() is false, and from the wall connection's core points otherwise.
 */
using System;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.FramingDimensioning.Classes;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using ac = Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public static class TopProfileModelUtils
    {
        /// <summary>
        /// Copies per-segment data from neededBottomProfileModel into current by position, so
        /// current's lists are not changed and only UpdateInfo is called on their segments. Each
        /// side is skipped when either model's group is null, when the two groups differ in size,
        /// or whenever recreateAllBottom is true. Example: left groups of 3 and 3 with right groups
        /// of 2 and 1 update only the three left pairs. canChangeProfileNodes is passed through to
        /// every UpdateInfo call.
        /// </summary>
        public static void UpdateTopProfileFromNeeded(TopProfileModel current,TopProfileModel neededBottomProfileModel, bool canChangeProfileNodes, bool recreateAllBottom)
        {
            // update current with data from needed

            if (neededBottomProfileModel.LeftSegmentGroup != null && current.LeftSegmentGroup != null && neededBottomProfileModel.LeftSegmentGroup.Segments.Count == current.LeftSegmentGroup.Segments.Count && !recreateAllBottom)
            {
                // Index i pairs current's i-th segment with needed's i-th; the equal-count check
                // above keeps i in range for both lists.
                for (int i = 0; i < current.LeftSegmentGroup.Segments.Count; i++)
                {
                    current.LeftSegmentGroup.Segments[i].UpdateInfo(neededBottomProfileModel.LeftSegmentGroup.Segments[i], canChangeProfileNodes);
                }
            }

            // This check does not depend on the left result, so a null or resized right group
            // leaves the right segments untouched even when the left ones were updated.
            if (neededBottomProfileModel.RightSegmentGroup != null && current.RightSegmentGroup != null && neededBottomProfileModel.RightSegmentGroup.Segments.Count == current.RightSegmentGroup.Segments.Count && !recreateAllBottom)
            {
                for (int i = 0; i < current.RightSegmentGroup.Segments.Count; i++)
                {
                    current.RightSegmentGroup.Segments[i].UpdateInfo(neededBottomProfileModel.RightSegmentGroup.Segments[i], canChangeProfileNodes);
                }
            }
        }

        /// <summary>
        /// Returns true when, on either side, both models have a group and those groups hold
        /// different numbers of segments; a side where either group is null is not compared.
        /// Example: left 2 vs 2 and right 3 vs 4 gives true, while left null vs 5 and right 1 vs 1
        /// gives false. Passing a true result as recreateAllBottom makes UpdateTopProfileFromNeeded
        /// skip both sides.
        /// </summary>
        public static bool Recreate(TopProfileModel current, TopProfileModel needed)
        {
            bool recreateAllBottom = false;
            if (needed.LeftSegmentGroup != null && current.LeftSegmentGroup != null)
            {
                // The greater and smaller branches both set the flag, so any difference in count
                // is enough.
                if (needed.LeftSegmentGroup.Segments.Count > current.LeftSegmentGroup.Segments.Count)
                {
                    recreateAllBottom = true;
                }
                else if (needed.LeftSegmentGroup.Segments.Count < current.LeftSegmentGroup.Segments.Count)
                {
                    recreateAllBottom = true;
                }


            }

            // The right side is still checked after the left has set the flag; that can only keep
            // the result true.
            if (needed.RightSegmentGroup != null && current.RightSegmentGroup != null)
            {
                if (needed.RightSegmentGroup.Segments.Count > current.RightSegmentGroup.Segments.Count)
                {
                    recreateAllBottom = true;
                }
                else if (needed.RightSegmentGroup.Segments.Count < current.RightSegmentGroup.Segments.Count)
                {
                    recreateAllBottom = true;
                }
            }

            return recreateAllBottom;
        }

        /// <summary>
        /// An end segment is fitted only when CornerCutOutOpeningManager does not report that end
        /// as cut by a corner opening. On the wall path the segment also receives V-join data and
        /// analytical lengthen lines from WallConnectionInfoValidForLenthenAnalytical before it is
        /// fitted.
        /// </summary>
        public static void UpdateTopBottomInnerOffset(TopProfileModel neededModel, WallFramingManager frameManager,XYZ startToEndDirection)
        {
            // Any exception that escapes the inner blocks is swallowed here, so the method never
            // throws and may leave neededModel partly updated.
            try
            {
                // True only when the model has exactly one segment in total (counts 1 and 0, or 0
                // and 1). That segment is then both the start and the end segment, so each end
                // block fits it to both planes.
                bool onlyOneSegmentOneGroup = false;
                // If a group is null, reading its count throws here. The catch leaves the flag
                // false in every such case, because the flag is only set after both counts have
                // been read.
                try
                {
                    if (neededModel.LeftSegmentGroup.Segments.Count == 1 && neededModel.RightSegmentGroup.Segments.Count == 0)
                    {
                        onlyOneSegmentOneGroup = true;
                    }

                    if (neededModel.LeftSegmentGroup.Segments.Count == 0 && neededModel.RightSegmentGroup.Segments.Count == 1)
                    {
                        onlyOneSegmentOneGroup = true;
                    }
                }
                catch
                {

                }

                if (!GLOBAL_STATE.IsWall())
                {

                    XYZ start;
                    XYZ end;

                    // Both end blocks below use these frame points, read with the frame's
                    // LeftToRight orientation; in the single-segment case each block uses the
                    // opposite point as well.
                    frameManager.GetFrameStartEndPointSimple(frameManager.Frame, frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, out start, out end);

                    // Start and end are handled in separate try blocks, so a failure at one end
                    // still lets the other end be fitted.
                    try
                    {
                        Plane planeStart = MideLia.Geometry.PlaneUtils.NewPlane(startToEndDirection, start);


                        var allGroupedSegments = neededModel.LeftSegmentGroup;
                        var allGroupedSegments1 = neededModel.RightSegmentGroup;
                        // The as-cast yields null for a segment that is not a TopProfileSegment,
                        // which skips this end. A null group throws and is swallowed by the catch
                        // below.
                        var closestPlaneSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(planeStart, allGroupedSegments.Segments, allGroupedSegments1.Segments) as TopProfileSegment;

                        if (closestPlaneSegment != null)
                        {
                            // A segment whose left end is cut by a corner opening is not fitted to
                            // the start plane.
                            if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(closestPlaneSegment))
                            {
                                ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeStart, closestPlaneSegment, false);
                            }



                            // With a single segment, its far end is also fitted here, to the
                            // frame end plane.
                            if (onlyOneSegmentOneGroup)
                            {
                                planeStart = MideLia.Geometry.PlaneUtils.NewPlane(startToEndDirection, end);
                                if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(closestPlaneSegment))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeStart, closestPlaneSegment, false);
                                }
                            }
                        }
                    }
                    catch
                    {

                    }


                    try
                    {
                        Plane planeEnd = MideLia.Geometry.PlaneUtils.NewPlane(startToEndDirection, end);


                        var allGroupedSegments = neededModel.LeftSegmentGroup;
                        var allGroupedSegments1 = neededModel.RightSegmentGroup;
                        var closestPlaneSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(planeEnd, allGroupedSegments.Segments, allGroupedSegments1.Segments) as TopProfileSegment;

                        if (closestPlaneSegment != null)
                        {
                            if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(closestPlaneSegment))
                            {
                                ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeEnd, closestPlaneSegment, false);
                            }

                            // For a single segment this repeats the fitting done in the start
                            // block, in reverse order: end plane first, then start plane.
                            if (onlyOneSegmentOneGroup)
                            {
                                planeEnd = MideLia.Geometry.PlaneUtils.NewPlane(startToEndDirection, start);
                                if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(closestPlaneSegment))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeEnd, closestPlaneSegment, false);
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                else
                {
                    try
                    {

                        #region START


                        // Without connection info this end is left unchanged; the wall path does
                        // not fall back to the frame points.
                        if (frameManager.WallConnectionInfoValidForLenthenAnalytical != null)
                        {
                            Plane planeStart = MideLia.Geometry.PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStart);


                            var allGroupedSegments = neededModel.LeftSegmentGroup;
                            var allGroupedSegments1 = neededModel.RightSegmentGroup;
                            var closestPlaneSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(planeStart, allGroupedSegments.Segments, allGroupedSegments1.Segments) as TopProfileSegment;


                            if (closestPlaneSegment != null)
                            {
                                // V-join start data is copied only when the core start has a
                                // V-join; for other join types VJoinData is not touched here.
                                if (WallJoinTypeUtils.IsVJoin(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo._wall0JoinType))
                                {
                                    closestPlaneSegment.VJoinData.SetStart(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.VJoinData);
                                }

                                // The lengthen lines are assigned before the corner-opening check,
                                // so they are recorded even when fitting to the plane is skipped.
                                closestPlaneSegment.LengthenAnalyticalLines0 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.LengthenAnalyticalLines;



                                if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(closestPlaneSegment))
                                {

                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeStart, closestPlaneSegment, false);
                                }

                                // A single segment also takes the core end's join data and lines
                                // here, so both of its ends carry connection data before the end
                                // block runs.
                                if (onlyOneSegmentOneGroup)
                                {
                                    if (WallJoinTypeUtils.IsVJoin(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo._wall0JoinType))
                                    {
                                        closestPlaneSegment.VJoinData.SetEnd(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.VJoinData);
                                    }
                                    closestPlaneSegment.LengthenAnalyticalLines1 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.LengthenAnalyticalLines;


                                    planeStart = MideLia.Geometry.PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEnd);



                                    if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(closestPlaneSegment))
                                    {
                                        ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeStart, closestPlaneSegment, false);
                                    }


                                }
                            }
                        }
                        #endregion
                    }
                    catch
                    {

                    }

                    #region END


                    // The end side runs in its own try, so an exception in the start block does
                    // not stop it. It mirrors the start block using CoreEnd, CoreEndInfo and
                    // LengthenAnalyticalLines1.
                    try
                    {


                        if (frameManager.WallConnectionInfoValidForLenthenAnalytical != null)
                        {
                            Plane planeEnd = MideLia.Geometry.PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEnd);


                            var allGroupedSegments = neededModel.LeftSegmentGroup;
                            var allGroupedSegments1 = neededModel.RightSegmentGroup;
                            var closestPlaneSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(planeEnd, allGroupedSegments.Segments, allGroupedSegments1.Segments) as TopProfileSegment;

                            if (closestPlaneSegment != null)
                            {

                                if (WallJoinTypeUtils.IsVJoin(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo._wall0JoinType))
                                {
                                    closestPlaneSegment.VJoinData.SetEnd(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.VJoinData);
                                }
                                closestPlaneSegment.LengthenAnalyticalLines1 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.LengthenAnalyticalLines;


                                // A segment whose right end is cut by a corner opening keeps its
                                // lines and join data but is not fitted to the CoreEnd plane.
                                if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(closestPlaneSegment))
                                {

                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeEnd, closestPlaneSegment, false);
                                }


                                // For a single segment, the start data is assigned again and the
                                // segment is fitted to the CoreStart plane a second time.
                                if (onlyOneSegmentOneGroup)
                                {
                                    if (WallJoinTypeUtils.IsVJoin(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo._wall0JoinType))
                                    {
                                        closestPlaneSegment.VJoinData.SetStart(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.VJoinData);
                                    }
                                    closestPlaneSegment.LengthenAnalyticalLines0 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.LengthenAnalyticalLines;


                                    planeEnd = MideLia.Geometry.PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStart);

                                    if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(closestPlaneSegment))
                                    {

                                        ProfileSegmentUtils.ShothenLenghenSegmentToPlane(planeEnd, closestPlaneSegment, false);
                                    }


                                }

                            }
                        }
                        #endregion
                    }
                    catch
                    {

                    }

                    
                }




            }
            catch
            {

            }
        }
    }
}

/*
 * Keeps a bottom plate model in step with a newly computed one and fits its end pieces to the ends
 * of the frame. RecreateAllBottom compares the per-side segment counts of two models and reports
 * whether they differ; it may also give the current model empty groups where it had none.
 * UpdateBottomProfileFromNeeded copies segment info by index only for a side whose counts match,
 * and only when its rebuild flag is false. UpdateTopBottomInnerOffset works on one model: for each
 * end it finds the piece nearest that end's plane, sets it to the plane, and treats its uncut copy
 * the same way. GLOBAL_STATE.IsWall picks where the end points come from, either the frame
 * manager's analytical core join data or its stud placement points, and every failure inside that
 * method is caught and dropped.
 */
using System;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

/// <summary>
/// Has no fields and only static methods, so all state lives in the models and the frame manager
/// passed in; nothing is kept between calls.
/// </summary>
public class BottomProfileModelUtils
{

    /// <summary>
    /// Copies segment data across by index, pairing segment i of the needed model with segment i of
    /// the current one.
    /// </summary>
    public static void UpdateBottomProfileFromNeeded(BottomProfileModel current, BottomProfileModel neededBottomProfileModel, bool canChangeProfileNodes, bool recreateAllBottom)
    {
        // A side is updated only when both models have the same segment count for it; otherwise
        // that side is left untouched.
        if (neededBottomProfileModel.LeftSegmentGroup.Segments.Count == current.LeftSegmentGroup.Segments.Count && !recreateAllBottom)
        {
            // Pairs segments by position, for example with three segments on each side 0 goes with
            // 0, 1 with 1 and 2 with 2. Both models must have non-null groups, because a null
            // group throws out of this method and nothing here catches it.
            for (int i = 0; i < current.LeftSegmentGroup.Segments.Count; i++)
            {
                // The current segment is changed in place from its counterpart;
                // canChangeProfileNodes is only passed through, so UpdateInfo decides what it
                // allows.
                current.LeftSegmentGroup.Segments[i].UpdateInfo(neededBottomProfileModel.LeftSegmentGroup.Segments[i], canChangeProfileNodes);
            }
        }
        // The right side is checked on its own, so the left may be updated while the right is
        // skipped.
        if (neededBottomProfileModel.RightSegmentGroup.Segments.Count == current.RightSegmentGroup.Segments.Count && !recreateAllBottom)
        {
            // Runs even when the left side was skipped, because each side has its own count test.
            for (int j = 0; j < current.RightSegmentGroup.Segments.Count; j++)
            {
                // Same per-index copy as the left side, so the right pieces must also be in
                // matching order in both models.
                current.RightSegmentGroup.Segments[j].UpdateInfo(neededBottomProfileModel.RightSegmentGroup.Segments[j], canChangeProfileNodes);
            }
        }
    }


    /// <summary>
    /// Stretches the outermost bottom plate pieces, and their uncut copies, to the wall ends; the
    /// ends come from core points for walls and from stud placement points otherwise.
    /// </summary>
    public static void UpdateTopBottomInnerOffset(BottomProfileModel neededModel, WallFramingManager frameManager, XYZ startToEndDirection)
    {

        // This outer catch drops any exception without reporting it, so a failure part way leaves
        // every stretch already made in place and the rest undone.
        try
        {
            // True when the plate is one single piece, which then has to reach both ends.
            bool flag = false;
            // A null segment group throws here and leaves the flag false, so each end is then
            // handled as a separate piece.
            try
            {
                // For example, left 1 and right 0 sets the flag, while left 1 and right 1 leaves
                // it false because there are two pieces.
                if (neededModel.LeftSegmentGroup.Segments.Count == 1 && neededModel.RightSegmentGroup.Segments.Count == 0)
                {
                    // One piece on the left and none on the right.
                    flag = true;
                }
                if (neededModel.LeftSegmentGroup.Segments.Count == 0 && neededModel.RightSegmentGroup.Segments.Count == 1)
                {
                    // Mirror case with the single piece on the right side.
                    flag = true;
                }
            }
            catch
            {
            }
            // Non-wall frames take their end points from vertical stud placement instead of wall
            // core join data.
            if (!GLOBAL_STATE.IsWall())
            {
                // Both points start null and are filled only through the ref parameters of the
                // call below.
                XYZ lengthenStart = null;
                // Filled together with the start point by the same call.
                XYZ lengthenEnd = null;

                // Both points are read once and used for the start planes and the end planes
                // below.
                frameManager.GetStartEndPointsForVerticalStudPlacement(frameManager.Frame, frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, ref lengthenStart, ref lengthenEnd);
                
                // Each end has its own try, so a failure in the start pass does not stop the end
                // pass from running.
                try
                {
                    // Plane through the start point facing along the wall; the piece closest to it
                    // is the start piece.
                    Plane plane = PlaneUtils.NewPlane(startToEndDirection, lengthenStart);
                    // Both sides are searched together, so the start piece may come from either
                    // group.
                    LeftProfileSegmentGroup<BottomProfileSegment> leftSegmentGroup = neededModel.LeftSegmentGroup;
                    RightProfileSegmentGroup<BottomProfileSegment> rightSegmentGroup = neededModel.RightSegmentGroup;
                    // The cast yields null when the nearest piece is not a BottomProfileSegment or
                    // none is found, and the start pass then does nothing.
                    BottomProfileSegment bottomProfileSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(plane, leftSegmentGroup.Segments, rightSegmentGroup.Segments) as BottomProfileSegment;
                    if (bottomProfileSegment != null)
                    {
                        // A piece cut by a corner opening keeps its cut end and is not stretched.
                        if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(bottomProfileSegment))
                        {
                            // The two false flags and the null argument are passed the same way in
                            // every call of this method.
                            ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, bottomProfileSegment, false, false, null);
                        }
                        // The uncut copy gets the same stretch so it matches the cut piece at the
                        // wall end.
                        try
                        {
                            // The inner try means a failure on the copy does not skip the
                            // single-piece handling that follows.
                            if (bottomProfileSegment.UnCutSegment != null)
                            {
                                ProfileSegment unCutSegment = bottomProfileSegment.UnCutSegment;
                                // The corner test is made on the cut piece, not on the copy, so
                                // the copy follows the same decision as the piece it belongs to.
                                if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(bottomProfileSegment))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, unCutSegment, false, false, null);
                                }
                            }
                        }
                        catch
                        {
                        }
                        // A single piece is also stretched to the end plane here; the end pass
                        // below may find the same piece and apply the end stretch again.
                        if (flag)
                        {
                            // The plane variable is reused; the negated direction gives a plane
                            // facing back from the end point.
                            plane = PlaneUtils.NewPlane(startToEndDirection.Negate(), lengthenEnd);
                            // The far end of a single piece is tested with the right-hand corner
                            // check, the one used for end pieces.
                            if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(bottomProfileSegment))
                            {
                                ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, bottomProfileSegment, false, false, null);
                            }
                            // Failure on the copy's end stretch is swallowed, and the piece itself
                            // stays stretched.
                            try
                            {
                                if (bottomProfileSegment.UnCutSegment != null)
                                {
                                    ProfileSegment unCutSegment2 = bottomProfileSegment.UnCutSegment;
                                    if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(bottomProfileSegment))
                                    {
                                        ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, unCutSegment2, false, false, null);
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
                // now ends
                try
                {
                    // End pass: plane through the end point with the direction reversed, facing
                    // back toward the start.
                    Plane plane2 = PlaneUtils.NewPlane(startToEndDirection.Negate(), lengthenEnd);
                    // Both groups are searched again from the end plane; with one piece this finds
                    // the same piece as the start pass.
                    LeftProfileSegmentGroup<BottomProfileSegment> leftSegmentGroup2 = neededModel.LeftSegmentGroup;
                    RightProfileSegmentGroup<BottomProfileSegment> rightSegmentGroup2 = neededModel.RightSegmentGroup;
                    // When the nearest piece is not a BottomProfileSegment, the cast gives null
                    // and the end pass is skipped.
                    BottomProfileSegment bottomProfileSegment2 = ProfileSegmentUtils.GetSegmentClosestToPlane(plane2, leftSegmentGroup2.Segments, rightSegmentGroup2.Segments) as BottomProfileSegment;
                    if (bottomProfileSegment2 != null)
                    {
                        // End pieces use the right-hand corner check, and start pieces use the
                        // left-hand one.
                        if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(bottomProfileSegment2))
                        {
                            ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane2, bottomProfileSegment2, false, false, null);
                        }
                        try
                        {
                            if (bottomProfileSegment2.UnCutSegment != null)
                            {
                                ProfileSegment unCutSegment2 = bottomProfileSegment2.UnCutSegment;
                                if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(bottomProfileSegment2))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane2, unCutSegment2, false, false, null);
                                }
                            }
                        }
                        catch
                        {
                        }
                        // The flag was set before either pass, so it still describes the piece
                        // count here.
                        if (flag)
                        {
                            // For a single piece its start end is stretched again from this pass.
                            plane2 = PlaneUtils.NewPlane(startToEndDirection, lengthenStart);
                            // The start side of the single piece keeps the left-hand corner check
                            // used in the start pass.
                            if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(bottomProfileSegment2))
                            {
                                ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane2, bottomProfileSegment2, false, false, null);
                            }
                            try
                            {
                                if (bottomProfileSegment2.UnCutSegment != null)
                                {
                                    ProfileSegment unCutSegment3 = bottomProfileSegment2.UnCutSegment;
                                    if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(bottomProfileSegment2))
                                    {
                                        ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane2, unCutSegment3, false, false, null);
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
            }
            else
            {
                
                // The wall path reads every point and join record from
                // WallConnectionInfoValidForLenthenAnalytical instead of from stud placement.
                try
                {
                    // Wall path: stretch to the analytical core start, so the plate meets the
                    // joined wall's core.
                    Plane plane3 = PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStart);
                    LeftProfileSegmentGroup<BottomProfileSegment> leftSegmentGroup3 = neededModel.LeftSegmentGroup;
                    RightProfileSegmentGroup<BottomProfileSegment> rightSegmentGroup3 = neededModel.RightSegmentGroup;
                    // Nearest piece to the core start plane; a null result skips the whole start
                    // block, join data included.
                    BottomProfileSegment bottomProfileSegment3 = ProfileSegmentUtils.GetSegmentClosestToPlane(plane3, leftSegmentGroup3.Segments, rightSegmentGroup3.Segments) as BottomProfileSegment;
                    if (bottomProfileSegment3 != null)
                    {
                        // V-join data is copied only for V-joins; the lengthen lines are always
                        // copied, even when no stretch follows.
                        if (frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo._wall0JoinType.IsVJoin())
                        {
                            // Join data is set before the stretch so it is already on the piece
                            // when it is lengthened.
                            bottomProfileSegment3.VJoinData.SetStart(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.VJoinData);
                        }
                        // Start lines go to index 0 on the piece whatever the join type, before
                        // any stretch.
                        bottomProfileSegment3.LengthenAnalyticalLines0 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.LengthenAnalyticalLines;
                        if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(bottomProfileSegment3))
                        {
                            // Stretched only after its join data and lines are set.
                            ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane3, bottomProfileSegment3, false, false, null);
                        }
                        try
                        {
                            if (bottomProfileSegment3.UnCutSegment != null)
                            {

                                // The copy gets the same data as the piece, so the two stay
                                // consistent at the start end.
                                ProfileSegment unCutSegment4 = bottomProfileSegment3.UnCutSegment;
                                // The uncut copy gets the same start join data as the cut piece.
                                if (frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo._wall0JoinType.IsVJoin())
                                {
                                    unCutSegment4.VJoinData.SetStart(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.VJoinData);
                                }
                                unCutSegment4.LengthenAnalyticalLines0 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.LengthenAnalyticalLines;
                                // As in the other passes, the corner test looks at the cut piece,
                                // not at the copy.
                                if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(bottomProfileSegment3))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane3, unCutSegment4, false, false, null);
                                }
                            }
                        }
                        catch
                        {
                        }
                        // A single piece also takes the core end join data and is stretched to the
                        // core end.
                        if (flag)
                        {

                            // End join data is taken from CoreEndInfo, and only when that end is a
                            // V-join.
                            if (frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo._wall0JoinType.IsVJoin())
                            {
                                bottomProfileSegment3.VJoinData.SetEnd(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.VJoinData);
                            }
                            // End lines go to index 1 on the same piece, so a single piece carries
                            // both ends' lines.
                            bottomProfileSegment3.LengthenAnalyticalLines1 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.LengthenAnalyticalLines;
                            // Plane through the core end, facing back toward the start.
                            plane3 = PlaneUtils.NewPlane(startToEndDirection.Negate(), frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEnd);
                            // Right-hand corner check for the far end of the single piece.
                            if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(bottomProfileSegment3))
                            {
                                ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane3, bottomProfileSegment3, false, false, null);
                            }
                            try
                            {
                                if (bottomProfileSegment3.UnCutSegment != null)
                                {
                         
                                    // The copy receives the same end data as the piece before it
                                    // is stretched.
                                    ProfileSegment unCutSegment5 = bottomProfileSegment3.UnCutSegment;
                                    if (frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo._wall0JoinType.IsVJoin())
                                    {
                                        unCutSegment5.VJoinData.SetEnd(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.VJoinData);
                                    }
                                    unCutSegment5.LengthenAnalyticalLines1 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.LengthenAnalyticalLines;
                                    if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(bottomProfileSegment3))
                                    {
                                        ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane3, unCutSegment5, false, false, null);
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

                //now ends
                try
                {
                    // Core end pass, the mirror of the start pass, writing end data (index 1)
                    // instead of start data (index 0).
                    Plane plane4 = PlaneUtils.NewPlane(startToEndDirection.Negate(), frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEnd);
                    // Both groups are searched again, so the end piece may come from either side.
                    LeftProfileSegmentGroup<BottomProfileSegment> leftSegmentGroup4 = neededModel.LeftSegmentGroup;
                    RightProfileSegmentGroup<BottomProfileSegment> rightSegmentGroup4 = neededModel.RightSegmentGroup;
                    // A null here skips the end pass, even when the start pass succeeded.
                    BottomProfileSegment bottomProfileSegment4 = ProfileSegmentUtils.GetSegmentClosestToPlane(plane4, leftSegmentGroup4.Segments, rightSegmentGroup4.Segments) as BottomProfileSegment;
                    if (bottomProfileSegment4 != null)
                    {
                        // CoreEndInfo's join type decides whether end V-join data is copied onto
                        // the piece.
                        if (frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo._wall0JoinType.IsVJoin())
                        {
                            bottomProfileSegment4.VJoinData.SetEnd(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.VJoinData);
                        }
                        bottomProfileSegment4.LengthenAnalyticalLines1 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.LengthenAnalyticalLines;
                        // Skipped when a corner opening cuts the rightmost piece, which then keeps
                        // its data but not the stretch.
                        if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(bottomProfileSegment4))
                        {
                            ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane4, bottomProfileSegment4, false, false, null);
                        }
                        try
                        {
                            if (bottomProfileSegment4.UnCutSegment != null)
                            {

                                // The uncut copy is given end data before its own stretch, in the
                                // same order as the piece.
                                ProfileSegment unCutSegment6 = bottomProfileSegment4.UnCutSegment;
                                if (frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo._wall0JoinType.IsVJoin())
                                {
                                    unCutSegment6.VJoinData.SetEnd(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.VJoinData);
                                }
                                unCutSegment6.LengthenAnalyticalLines1 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.LengthenAnalyticalLines;
                                if (!CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(bottomProfileSegment4))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane4, unCutSegment6, false, false, null);
                                }
                            }
                        }
                        catch
                        {
                        }
                        // A single piece found from the end also receives the start data, matching
                        // the start pass.
                        if (flag)
                        {
                            // Start data is written again from the end pass, so a single piece has
                            // both ends set even if the start pass failed.
                            if (frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo._wall0JoinType.IsVJoin())
                            {
                                bottomProfileSegment4.VJoinData.SetStart(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.VJoinData);
                            }
                            bottomProfileSegment4.LengthenAnalyticalLines0 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.LengthenAnalyticalLines;

                            // Plane rebuilt through the core start, facing along the wall.
                            plane4 = PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStart);
                            if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(bottomProfileSegment4))
                            {
                                ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane4, bottomProfileSegment4, false, false, null);
                            }
                            try
                            {
                                if (bottomProfileSegment4.UnCutSegment != null)
                                {
 
                                    // Start data and stretch are applied to the copy as well,
                                    // using the cut piece's corner check.
                                    ProfileSegment unCutSegment7 = bottomProfileSegment4.UnCutSegment;
                                    if (frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo._wall0JoinType.IsVJoin())
                                    {
                                        unCutSegment7.VJoinData.SetStart(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.VJoinData);
                                    }
                                    unCutSegment7.LengthenAnalyticalLines0 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.LengthenAnalyticalLines;
                                    if (!CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(bottomProfileSegment4))
                                    {
                                        ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane4, unCutSegment7, false, false, null);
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
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// True when the segment count of either side differs between the models, so the pieces cannot
    /// be paired by index.
    /// </summary>
    public static bool RecreateAllBottom(BottomProfileModel current, BottomProfileModel needed)
    {
        // Stays false when needed has no groups at all, since a null needed group is never
        // compared.
        bool result = false;
        // A null needed group leaves that side out of the test, whatever current holds.
        if (needed.LeftSegmentGroup != null)
        {
            if (current.LeftSegmentGroup != null)
            {
                // More pieces needed than present, for example needed 4 against current 3, asks
                // for a rebuild.
                if (needed.LeftSegmentGroup.Segments.Count > current.LeftSegmentGroup.Segments.Count)
                {
                    result = true;
                }
                else if (needed.LeftSegmentGroup.Segments.Count < current.LeftSegmentGroup.Segments.Count)
                {
                    result = true;
                }
            }
            else
            {
                // A missing current group is created empty here, which changes the model passed
                // in, and a full rebuild is asked for.
                current.LeftSegmentGroup = new LeftProfileSegmentGroup<BottomProfileSegment>();
                result = true;
            }
        }
        // Checked even when the left side already set the result, so a missing right group is
        // still created.
        if (needed.RightSegmentGroup != null)
        {
            if (current.RightSegmentGroup != null)
            {
                // For example, left 2 against 2 with right 0 against 1 still gives true through
                // the lower branch.
                if (needed.RightSegmentGroup.Segments.Count > current.RightSegmentGroup.Segments.Count)
                {
                    result = true;
                }
                else if (needed.RightSegmentGroup.Segments.Count < current.RightSegmentGroup.Segments.Count)
                {
                    result = true;
                }
            }
            else
            {
                // Created empty, like the left group, so later code finds a group instead of null.
                current.RightSegmentGroup = new RightProfileSegmentGroup<BottomProfileSegment>();
                result = true;
            }
        }
        // True when either side's counts differ or a current group had to be created.
        return result;
    }
}

/*
 * Builds a TopProfileUpdater from a frame manager, handing it both the manager and the manager's
 * frame. Any null opening-box or split list becomes a new empty list, so the updater never
 * receives null lists. The flange callback and the top-cover flag pass through unchanged.
 */
using System;
using System.Collections.Generic;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Split;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Makes the updater of a frame's top plates (or of its top cover).
    /// </summary>
    public static class TopProfileUpdaterFactory
    {
        public static TopProfileUpdater Create(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
            List<SegmentSplitInfo> neededTJoinSplits, List<SegmentSplitInfo> neededTopBottomPlateSplits,
            Func<bool, ProfileSegment, double> setMostLeftAndRightFlangeCallback, bool isTopCover)
        {
            // frameManager is read for its Frame before anything else, so it must not be null.
            return new TopProfileUpdater(frameManager.Frame, frameManager, openingBoxes ?? new List<OrientedXYZBox>(),
                neededTJoinSplits ?? new List<SegmentSplitInfo>(), neededTopBottomPlateSplits ?? new List<SegmentSplitInfo>(),
                setMostLeftAndRightFlangeCallback, isTopCover);
        }
    }
}

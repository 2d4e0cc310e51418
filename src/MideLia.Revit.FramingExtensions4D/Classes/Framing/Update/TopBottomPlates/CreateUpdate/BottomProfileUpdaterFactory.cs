using System;
using System.Collections.Generic;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Split;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Makes the updater of a frame's bottom plates (or of its bottom pad). The updater takes the
    /// plate types from the frame manager, whose types the callers pass along.
    /// </summary>
    public static class BottomProfileUpdaterFactory
    {
        public static BottomProfileUpdater Create(TotalFrame frame, WallFramingManager frameManager, FrameSymbols framingSymbols,
            List<OrientedXYZBox> openingBoxes, List<SegmentSplitInfo> neededTJoinSplits,
            List<SegmentSplitInfo> neededTopBottomPlateSplits, Func<bool, ProfileSegment, double> setMostLeftAndRightFlangeCallback,
            bool isBottomPad)
        {
            return new BottomProfileUpdater(frame ?? frameManager.Frame, frameManager, openingBoxes ?? new List<OrientedXYZBox>(),
                neededTJoinSplits ?? new List<SegmentSplitInfo>(), neededTopBottomPlateSplits ?? new List<SegmentSplitInfo>(),
                setMostLeftAndRightFlangeCallback, isBottomPad);
        }
    }
}

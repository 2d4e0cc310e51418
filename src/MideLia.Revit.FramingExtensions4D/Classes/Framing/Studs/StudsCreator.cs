using System.Collections.Generic;
using Ac.ProgressBar;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Places the studs of a frame: the calculated left and right stud groups become the frame's
    /// vertical segment groups, and each segment gets its stud (none in an opening). Existing
    /// groups are refitted (their studs moved, surplus ones deleted) instead of being placed again.
    /// </summary>
    public class StudsCreator : IStudsCreator
    {
        private readonly WallFramingManager _frameManager;
        private readonly StudsUpdater _updater;

        public StudsCreator(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            _frameManager = frameManager;
            _updater = new StudsUpdater(frameManager, frameBoxes);
        }

        /// <summary>
        /// True when the user stopped the framing while the studs were placed.
        /// </summary>
        public bool CreateStuds()
        {
            TotalFrame frame = _frameManager.Frame;
            if (frame.VerticalSegmentGroups != null && frame.VerticalSegmentGroups.Count > 0)
            {
                _updater.UpdateStuds();
                return Progress.IsShown && Progress.WasTerminatedByUser;
            }

            StudsCalculatorFactory.Create(_frameManager).GetLeftRightStudGroups(out var left, out var right);
            frame.VerticalSegmentGroups = new List<VerticalFrameSegmentGroup> { left, right };
            foreach (VerticalFrameSegmentGroup group in frame.VerticalSegmentGroups)
            {
                foreach (VerticalFrameSegment segment in group.Segments)
                {
                    _updater.UpdateVertical(segment);
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}

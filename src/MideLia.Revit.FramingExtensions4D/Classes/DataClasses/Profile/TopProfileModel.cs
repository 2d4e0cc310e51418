using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// Top plate profile of one frame: the left and right runs, the whole (uncut) segments the runs
    /// are cut from, the nodes between the segments and the frame info they were calculated with.
    /// </summary>
    public class TopProfileModel : TopProfileModelBase
    {
        public ProfileSegmentGroup<TopProfileSegment> UnCutSegmentGroup { get; set; } = new ProfileSegmentGroup<TopProfileSegment>();

        public List<TopProfileNode> ProfileNodes { get; set; } = new List<TopProfileNode>();

        public FrameInfo MathModel { get; set; } = new FrameInfo(0.0, 0.0, false);
    }
}

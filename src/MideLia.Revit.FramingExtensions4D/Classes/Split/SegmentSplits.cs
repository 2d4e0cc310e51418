using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Where a plate segment (or a whole frame) is split into pieces.
    /// </summary>
    public class SegmentSplits
    {
        public List<SegmentSplitInfo> Splits { get; set; } = new List<SegmentSplitInfo>();
    }
}

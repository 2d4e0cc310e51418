using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.Split;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The splits of the members of a frame (or of a group of its members), kept with the frame.
    /// </summary>
    public class FrameSplits
    {
        public List<SegmentSplitInfo> Splits { get; set; } = new List<SegmentSplitInfo>();

        public void AddRange(IEnumerable<SegmentSplitInfo> splits)
        {
            if (splits != null)
            {
                Splits.AddRange(splits.Where(x => x != null));
            }
        }

        public List<SegmentSplitInfo> ToList()
        {
            return Splits.ToList();
        }

        public void Clear()
        {
            Splits.Clear();
        }
    }
}

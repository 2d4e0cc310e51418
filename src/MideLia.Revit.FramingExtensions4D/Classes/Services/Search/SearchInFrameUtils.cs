using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Services.Search
{
    /// <summary>
    /// Searches in the frame's data for the segments that hold placed beams.
    /// </summary>
    public static class SearchInFrameUtils
    {
        /// <summary>
        /// The frame's vertical segments (studs, ridges, side segments, by the flags also T-join
        /// studs, opening kings and trimmers and additional studs), sorted from the frame's start to
        /// its end. Each segment keeps the beam manager of the segment it comes from, so the beams
        /// and their split pieces can be searched in it.
        /// </summary>
        public static List<VerticalFrameSegment> GetSegments(TotalFrame frame, Document doc,
            bool addTJoins = false, bool includeKings = false, bool includeAdditionalStuds = false)
        {
            if (frame == null)
            {
                return new List<VerticalFrameSegment>();
            }
            return frame.GetVerticalSegmentsSortedFromStart(doc, null, addTJoins, false, true, includeKings, false,
                includeAdditionalStuds);
        }
    }
}

using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The sill or header segments calculated for a joined opening, from left to right.
    /// </summary>
    public class SharedSegmentDatabase
    {
        public List<SharedOpeningSegmentWithInBetweens> SharedSegments { get; set; } = new List<SharedOpeningSegmentWithInBetweens>();
    }
}

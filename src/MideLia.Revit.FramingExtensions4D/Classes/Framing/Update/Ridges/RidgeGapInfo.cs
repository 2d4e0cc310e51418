using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// A ridge standing between two plate segments, with the block and count of studs placed at it.
    /// </summary>
    public class RidgeGapInfo
    {
        public int CountOfRidgeBeams { get; set; }

        public ProfileSegment SegmentOnLeft { get; set; }

        public ProfileSegment SegmentOnRight { get; set; }

        public Ridge Ridge { get; set; }

        public RidgeBlock RidgeBlock { get; set; }
    }
}

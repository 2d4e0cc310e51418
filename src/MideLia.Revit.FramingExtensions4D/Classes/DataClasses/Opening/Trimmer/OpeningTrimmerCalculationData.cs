using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer
{
    /// <summary>
    /// What the trimmer studs of an opening are calculated from: the opening's header and sill,
    /// its offsets and the frame's vectors.
    /// </summary>
    public class OpeningTrimmerCalculationData
    {
        public SharedSegmentAndHeader Header { get; set; }

        public SharedSegmentAndSill Sill { get; set; }

        public OpeningOffsets Offsets { get; set; }

        public FrameVectors Fv { get; set; }
    }
}

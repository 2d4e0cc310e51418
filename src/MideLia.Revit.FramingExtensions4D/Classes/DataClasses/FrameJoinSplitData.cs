using MideLia.Revit.FramingExtensions4D.Classes.Split;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// How the plates of a frame are split at a frame end joined to another frame: at which
    /// stud counted from the end (1-based, 0 for no split), split or shortened, by how much the
    /// other part is lengthened (feet), and how the split part is built. Stored with the split
    /// (serialized into its settings), so it must stay a plain settable class.
    /// </summary>
    public class FrameJoinSplitData
    {
        public int SplitAtStudPossition { get; set; }

        public SplitMode SplitType { get; set; } = SplitMode.Split;

        public double LengthenDistance { get; set; }

        public bool BuildInPlace { get; set; }

        public bool ConnectToLinkedWall { get; set; }

        public bool CutEndByConnectionAngle { get; set; }

        /// <summary>
        /// The plates are split at a stud at all.
        /// </summary>
        public bool HasSplit()
        {
            return SplitAtStudPossition > 0;
        }

        public FrameJoinSplitData Clone()
        {
            return (FrameJoinSplitData)MemberwiseClone();
        }
    }
}

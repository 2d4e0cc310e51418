namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Gaps between a window opening and its framing, on each side (feet).
    /// </summary>
    public class WindowOffsetsInfo
    {
        public double TopOffset { get; set; }

        public double BottomOffset { get; set; }

        public double LeftOffset { get; set; }

        public double RightOffset { get; set; }

        /// <summary>
        /// The same gap on all sides.
        /// </summary>
        public static WindowOffsetsInfo All(double offset)
        {
            return new WindowOffsetsInfo { TopOffset = offset, BottomOffset = offset, LeftOffset = offset, RightOffset = offset };
        }
    }
}

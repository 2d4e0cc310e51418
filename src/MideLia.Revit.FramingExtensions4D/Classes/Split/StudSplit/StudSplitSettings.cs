namespace MideLia.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    /// <summary>
    /// Where a stud is split: the height of the cut above the stud's bottom and the gap left
    /// between the lower and the upper part (internal units).
    /// </summary>
    public class StudSplitSettings
    {
        public double SplitHeight { get; set; }

        public double Gap { get; set; }

        /// <summary>
        /// A split needs a cut above the bottom and a gap that is not negative.
        /// </summary>
        public static bool IsValid(double splitHeight, double gap)
        {
            return splitHeight > 0 && gap >= 0;
        }
    }
}

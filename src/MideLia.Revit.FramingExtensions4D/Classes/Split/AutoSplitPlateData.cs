namespace MideLia.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// The settings an automatic plate split was made with: plates longer than the maximal
    /// length (feet) are split at a stud, split or shortened, with the split part built in place
    /// or not. Stored with the split (serialized into its settings) and with the studs standing at
    /// it, so it must stay a plain settable class.
    /// </summary>
    public class AutoSplitPlateData
    {
        /// <summary>Longest plate allowed before it is split (feet, 0 for no limit).</summary>
        public double MaxPlateLength { get; set; }

        public SplitMode SplitType { get; set; } = SplitMode.Split;

        public bool BuildInPlace { get; set; }

        /// <summary>Number of the plate (counted from the frame's plates) the split applies to, -1 for all.</summary>
        public int PlateNumber { get; set; } = -1;

        public AutoSplitPlateData Clone()
        {
            return (AutoSplitPlateData)MemberwiseClone();
        }
    }
}

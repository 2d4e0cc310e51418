namespace MideLia.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// The splits that apply to one plate of a plate segment, keyed by the plate's number.
    /// </summary>
    public class PlateSplitGroup<TPlateNumber, TSplits>
    {
        public PlateSplitGroup(TPlateNumber plateNumber, TSplits splits)
        {
            PlateNumer = plateNumber;
            Splits = splits;
        }

        public TPlateNumber PlateNumer { get; set; }

        public TSplits Splits { get; set; }
    }

    /// <summary>
    /// The splits that apply to one row of plates of a custom plate join, keyed by the row number.
    /// </summary>
    public class PlateRowSplitGroup<TRowNumber, TSplits>
    {
        public PlateRowSplitGroup(TRowNumber plateRowNumber, TSplits splits)
        {
            PlateRowNumer = plateRowNumber;
            Splits = splits;
        }

        public TRowNumber PlateRowNumer { get; set; }

        public TSplits Splits { get; set; }
    }
}

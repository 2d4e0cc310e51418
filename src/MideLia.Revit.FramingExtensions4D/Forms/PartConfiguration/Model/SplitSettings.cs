namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The special layout rules of a split: where sheets are split beside openings and whether
    /// the first sheet of a row is kept whole.
    /// </summary>
    public class SplitSettings
    {
        public SplitVerticalyNearOpeningType SplitNearOpening { get; set; } = SplitVerticalyNearOpeningType.None;

        public bool CompleateFirstSheet { get; set; }
    }
}

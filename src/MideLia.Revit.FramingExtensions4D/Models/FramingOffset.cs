namespace MideLia.Revit.FramingExtensions4D.Models
{
    /// <summary>
    /// One named offset of the framing (kept in a dictionary by its name): how far a member is
    /// moved from its default position.
    /// </summary>
    public class FramingOffset
    {
        public string Name { get; set; } = string.Empty;

        public double Offset { get; set; }
    }
}

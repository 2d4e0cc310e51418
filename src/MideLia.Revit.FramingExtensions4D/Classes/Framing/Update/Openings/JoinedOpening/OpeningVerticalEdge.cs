using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
    /// <summary>
    /// A vertical line bounding a gap between joined openings, with the UID of the opening it
    /// belongs to (empty for the common middle line).
    /// </summary>
    public class OpeningVerticalEdge
    {
        public OpeningVerticalEdge()
        {
        }

        public OpeningVerticalEdge(string item, SerializableCurve line)
        {
            Item = item;
            Line = line;
        }

        /// <summary>
        /// UID of the opening the edge belongs to.
        /// </summary>
        public string Item { get; set; }

        /// <summary>
        /// The vertical line of the edge.
        /// </summary>
        public SerializableCurve Line { get; set; }
    }
}

using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
    /// <summary>
    /// One place where two openings of a joined opening meet: the gap between them, the joined
    /// opening configuration that applies there and where it sits in the row of openings.
    /// </summary>
    public class InBetweenVerticalOpeningJoin
    {
        /// <summary>
        /// UID of the in-between; trimmer sets placed in the gap carry the same UID.
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// The gap between the two openings.
        /// </summary>
        public OpeningsInBetween InBetween { get; set; }

        /// <summary>
        /// The joined opening configuration used for the trimmers in this gap.
        /// </summary>
        public JoinedOpeningConfig Config { get; set; }

        /// <summary>
        /// The trimmers of the gap are inserted from the right opening's side.
        /// </summary>
        public bool InsertFromRight { get; set; }

        /// <summary>
        /// This is the outer left edge of the joined opening (no opening on its left).
        /// </summary>
        public bool IsMostLeftInBetweenInJoinedOpening { get; set; }

        /// <summary>
        /// This is the outer right edge of the joined opening (no opening on its right).
        /// </summary>
        public bool IsMostRightInBetweenInJoinedOpening { get; set; }
    }
}

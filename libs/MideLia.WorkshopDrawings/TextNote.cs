using System;

namespace MideLia.WorkshopDrawings
{
    /// <summary>Text notes placed on workshop drawings of frame members.</summary>
    public static class TextNote
    {
        /// <summary>
        /// Where on a member a note (e.g. of a cut) sits; flags, so a sorter can include or
        /// exclude several positions at once.
        /// </summary>
        [Flags]
        public enum PositionType
        {
            None = 0,
            Start = 1,
            End = 2,
            Middle = 4,
            Top = 8,
            Bottom = 16,
            Front = 32,
            Back = 64
        }

        /// <summary>
        /// The settings of the text notes a dimension rule places, edited in the Smart Dimensions window.
        /// </summary>
        public class TextNoteGeneralSettings
        {
        }
    }
}

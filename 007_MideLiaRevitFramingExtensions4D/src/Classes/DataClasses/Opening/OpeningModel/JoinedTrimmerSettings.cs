using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    /// <summary>
    /// The trimmers placed between two joined openings: the custom connections of the trimmer on
    /// the left, on the right and in the middle (also turned by 90 degrees).
    /// </summary>
    public class JoinedTrimmerSettings
    {
        public CustomTrimmerConnection LeftCustom { get; set; } = new CustomTrimmerConnection();

        public CustomTrimmerConnection RightCustom { get; set; } = new CustomTrimmerConnection();

        public CustomTrimmerConnection CenterCustom { get; set; } = new CustomTrimmerConnection();

        public CustomTrimmerConnection CenterCustomRotated { get; set; } = new CustomTrimmerConnection();

        /// <summary>
        /// The trimmers between the openings are delivered assembled with the openings.
        /// </summary>
        public bool IsPreassembled { get; set; }

        /// <summary>
        /// Clears the trimmers, for a gap too narrow to hold any.
        /// </summary>
        public void Nulify()
        {
            LeftCustom = new CustomTrimmerConnection();
            RightCustom = new CustomTrimmerConnection();
            CenterCustom = new CustomTrimmerConnection();
            CenterCustomRotated = new CustomTrimmerConnection();
        }
    }
}

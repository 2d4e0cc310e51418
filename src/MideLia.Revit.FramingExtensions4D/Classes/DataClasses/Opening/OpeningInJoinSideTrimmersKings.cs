namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The studs on both sides of one opening of a join: the kings and main trimmers at the outer
    /// ends of the join, or the trimmers between neighbouring openings.
    /// </summary>
    public class OpeningInJoinSideTrimmersKings
    {
        /// <summary>
        /// The join's outer kings measured with their custom king configuration (null between
        /// two openings of the join).
        /// </summary>
        public CustomJoinKingStudManager LeftKingManager { get; set; }

        public CustomJoinKingStudManager RightKingManager { get; set; }

        public SingleTrimmerStudManager LeftTrimmerManager { get; set; }

        public SingleTrimmerStudManager RightTrimmerManager { get; set; }

        public MainTrimmerStudManager LeftMainTrimmerStudsManager { get; set; }

        public MainTrimmerStudManager RightMainTrimmerStudsManager { get; set; }
    }
}

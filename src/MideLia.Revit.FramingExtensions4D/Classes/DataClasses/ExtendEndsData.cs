using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// How the ends of a horizontal member are extended: at which connections each end is
    /// extended (into the joined member), and by how much each end is lengthened (feet).
    /// </summary>
    public class ExtendEndsData
    {
        public ExtendEndType ExtendStart { get; set; } = ExtendEndType.None;

        public ExtendEndType ExtendEnd { get; set; } = ExtendEndType.None;

        /// <summary>
        /// Lengthening of the start of the member.
        /// </summary>
        public double Start { get; set; }

        /// <summary>
        /// Lengthening of the end of the member.
        /// </summary>
        public double End { get; set; }

        /// <summary>
        /// No end is extended or lengthened.
        /// </summary>
        public static ExtendEndsData GetDefault()
        {
            return new ExtendEndsData();
        }

        /// <summary>
        /// Both ends are extended at the given connections.
        /// </summary>
        public static ExtendEndsData Both(ExtendEndType extendType)
        {
            return new ExtendEndsData { ExtendStart = extendType, ExtendEnd = extendType };
        }

        public ExtendEndsData Clone()
        {
            return (ExtendEndsData)MemberwiseClone();
        }
    }
}

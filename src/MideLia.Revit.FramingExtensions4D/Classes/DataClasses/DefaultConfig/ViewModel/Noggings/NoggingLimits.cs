namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Where noggings are placed with respect to openings: everywhere, only outside or only inside
    /// openings (of some categories), for openings of which sizes, and whether near openings are
    /// taken as one.
    /// </summary>
    public class NoggingLimits
    {
        public NoggingPlacementLimits PlacementLimits { get; set; } = NoggingPlacementLimits.NoLimits;

        /// <summary>
        /// Openings closer to each other than this are taken as one opening (0: never joined).
        /// </summary>
        public double JoinOpeningsIfDistanceLessThan { get; set; }

        /// <summary>
        /// Smallest opening size the limits apply to.
        /// </summary>
        public double MinLength { get; set; }

        /// <summary>
        /// Largest opening size the limits apply to (0: no upper bound).
        /// </summary>
        public double MaxLength { get; set; }

        public bool IsJoinOpeningsEnabled()
        {
            return JoinOpeningsIfDistanceLessThan > 0;
        }

        /// <summary>
        /// True when an opening of this size is within the limits.
        /// </summary>
        public bool AllowLength(double length)
        {
            return length >= MinLength && (MaxLength <= 0 || length <= MaxLength);
        }
    }
}

/*
 * Extension checks on the vertical split choice near an opening.
 */
namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public static class SplitVerticallyNearOpeningTypeExtensions
    {
        public static bool IsSplitRequired(this SplitVerticalyNearOpeningType enu)
        {
            return enu == SplitVerticalyNearOpeningType.OnOpeningSide
                   || enu == SplitVerticalyNearOpeningType.OnNearestStud
                   || enu == SplitVerticalyNearOpeningType.OnNearestKing;
        }

        /// <summary>
        /// Narrower than IsSplitRequired: OnNearestStud and OnNearestKing give true for both
        /// checks, OnOpeningSide gives true only for the split check, and every other value gives
        /// false for both.
        /// </summary>
        public static bool IsNearestElementRequired(this SplitVerticalyNearOpeningType enu)
        {
            return enu == SplitVerticalyNearOpeningType.OnNearestStud
                   || enu == SplitVerticalyNearOpeningType.OnNearestKing;
        }
    }
}

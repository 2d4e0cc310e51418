namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public static class NoggingPlacementLimitsUtils
    {
        /// <summary>
        /// True for the limits that place noggings only at openings (all of them or those of a
        /// category).
        /// </summary>
        public static bool AllowsOnlyOnSomeKindOfOpening(NoggingPlacementLimits limits)
        {
            return limits == NoggingPlacementLimits.OnlyOpenings || limits == NoggingPlacementLimits.OnlyWindowsCat
                   || limits == NoggingPlacementLimits.OnlyDoorsCat || limits == NoggingPlacementLimits.OnlyOpeningsCat;
        }
    }
}

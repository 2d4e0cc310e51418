/*
 * Limits nogging placement around openings or opening categories; NoLimits is default.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum NoggingPlacementLimits
    {
        NoLimits, SkipOpenings, OnlyOpenings, OnlyWindowsCat, OnlyDoorsCat, OnlyOpeningsCat
    };
}

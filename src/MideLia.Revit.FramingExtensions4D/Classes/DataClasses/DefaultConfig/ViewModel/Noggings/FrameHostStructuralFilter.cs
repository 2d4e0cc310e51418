/*
 * Filters frame hosts by structural status; Always is the default.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum FrameHostStructuralFilter
    {
        Always,
        Structural,
        NonStructutral,
    }
}

/*
 * Measuring reference on an element, center, bottom or top; Center is default.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum MeasureTo
    {
        Center, Bottom, Top
    }
}

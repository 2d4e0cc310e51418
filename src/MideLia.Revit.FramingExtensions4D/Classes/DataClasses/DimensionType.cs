/*
 * Source of a dimension: the element, the user, or the core layer.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum DimensionType
    {
        ByElement = 0,
        ByUser = 1,
        ByCoreLayer = 2
    }
}

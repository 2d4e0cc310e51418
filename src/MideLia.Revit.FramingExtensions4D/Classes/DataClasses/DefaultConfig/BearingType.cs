/*
 * Marks an element as bearing or non-bearing; Bearing is the default.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum BearingType
    {
        Bearing, NonBearing
    };
}

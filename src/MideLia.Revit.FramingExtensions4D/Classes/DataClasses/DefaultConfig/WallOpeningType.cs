/*
 * Classifies a wall opening as window, door, system opening or undefined.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum WallOpeningType
    {
        Window,
        Door,
        SystemOpening,
        Undefined
    };
}

/*
 * Side used for nogging zero spacing: none, left, or right.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum NoggingZeroSpacingType
    {
        None = 0,
        Left = 1,
        Right = 2
    }
}

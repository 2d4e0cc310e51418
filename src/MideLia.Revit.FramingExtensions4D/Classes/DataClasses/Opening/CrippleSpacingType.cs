/*
 * Cripple spacing modes with explicit values 0 to 6; Centered is 0 and the default.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public enum CrippleSpacingType
    {
        Centered = 0,
        FromStart = 1,
        FromEnd = 2,
        OffsetFromStart = 3,
        MaxSpacing = 4,
        CenteredMaxSpacing = 5,
        CenteredCripple = 6
    }
}

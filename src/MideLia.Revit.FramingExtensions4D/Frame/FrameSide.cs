/*
 * Frame side options with no attributes and no explicit values; Undefined is 0 and the default.
 */
namespace MideLia.Revit.FramingExtensions4D.Frame
{
    public enum FrameSide
    {
        Undefined,
        Left,
        Right,
        Bottom,
        Center,
        Sided,
        Automatic,
        ExternalAutomatic,
        Distance,
        LeftAndRight,
        Top,
        AutomaticSideAndExternalHorizontalCenter,
    }
}

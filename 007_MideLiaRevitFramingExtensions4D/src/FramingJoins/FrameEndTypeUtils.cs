namespace MideLia.Revit.FramingExtensions4D.FramingJoins
{
    public static class FrameEndTypeUtils
    {
    }
}

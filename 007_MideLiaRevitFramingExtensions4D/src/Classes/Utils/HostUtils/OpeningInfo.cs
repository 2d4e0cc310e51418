namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.HostUtils
{
    public static class OpeningInfo
    {
        public static class WallOpeningInfo
        {
        }
    }
}

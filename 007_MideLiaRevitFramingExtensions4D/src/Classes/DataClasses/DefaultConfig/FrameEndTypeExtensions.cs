namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public static class FrameEndTypeExtensions
    {
        public static bool IsCustomJoin(this FrameEndType endType)
        {
            return endType == FrameEndType.CustomJoin;
        }
    }
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public static class FrameEndTypeExtensions
    {
        public static bool IsCustomJoin(this FrameEndType endType)
        {
            return endType == FrameEndType.CustomJoin;
        }

        /// <summary>
        /// Ends with studs across the end: the end offset is measured from side stud to side stud.
        /// </summary>
        public static bool IsSideToSideStudOffset(this FrameEndType endType)
        {
            return endType == FrameEndType._1Y0X || endType == FrameEndType._2YSDDD0XSpecial;
        }

        /// <summary>
        /// Ends without end studs: the first beam at the end is only virtual, so the end offset
        /// extends the plates.
        /// </summary>
        public static bool IsFirstVirtualBeam(this FrameEndType endType)
        {
            return endType == FrameEndType._0Y0X || endType == FrameEndType._0Y0XMetal;
        }
    }
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Maps an OffsetType to a simple orientation check.
    /// </summary>
    public static class OffsetTypeExtensions
    {
        /// <summary>
        /// Is vertical
        /// </summary>
        /// <param name="offsetType"></param>
        /// <returns></returns>
        public static bool IsVertical(this OffsetType offsetType)
        {
            // Any value other than Vertically returns false, including values that are neither
            // vertical nor horizontal.
            return offsetType == OffsetType.Vertically;
        }
        /// <summary>
        /// Is Horizontal
        /// </summary>
        /// <param name="offsetType"></param>
        /// <returns></returns>
        public static bool IsHorizontal(this OffsetType offsetType)
        {
            return offsetType == OffsetType.Horizontally;
        }
    }
}

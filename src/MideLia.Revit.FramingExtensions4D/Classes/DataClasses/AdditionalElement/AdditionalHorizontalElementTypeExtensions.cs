namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    public static class AdditionalHorizontalElementTypeExtensions
    {
        /// <summary>
        /// True for a horizontal element added as an external element.
        /// </summary>
        public static bool IsExternal(this AdditionalHorizontalElementType type)
        {
            return type == AdditionalHorizontalElementType.AddedAsExternalElement;
        }
    }
}

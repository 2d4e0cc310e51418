using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The custom trimmers of an opening, left and right. When they are symmetrical the right
    /// side is a copy of the left one.
    /// </summary>
    public class CustomTrimmerType
    {
        public CustomTrimmerConnection CustomTypeLeft { get; set; } = new CustomTrimmerConnection();

        public CustomTrimmerConnection CustomTypeRight { get; set; } = new CustomTrimmerConnection();

        public bool IsSymetrical { get; set; } = true;

        /// <summary>
        /// The connection of the side (Right only when not symmetrical).
        /// </summary>
        public CustomTrimmerConnection GetSide(bool left)
        {
            return left || IsSymetrical ? CustomTypeLeft : CustomTypeRight;
        }

        /// <summary>
        /// Makes the right side an own copy of the left one.
        /// </summary>
        public void CopyLeftToRight()
        {
            CustomTypeRight = CustomTypeLeft?.CloneXML<CustomTrimmerConnection>();
        }
    }
}

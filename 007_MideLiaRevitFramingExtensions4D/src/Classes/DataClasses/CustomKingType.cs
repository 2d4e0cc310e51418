using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The custom king studs of an opening, left and right. When they are symmetrical the right
    /// side is a copy of the left one.
    /// </summary>
    public class CustomKingType
    {
        public CustomConnectionBase CustomKingTypeLeft { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase CustomKingTypeRight { get; set; } = new CustomConnectionBase();

        public bool IsSymetrical { get; set; } = true;

        /// <summary>
        /// The connection of the side (Right only when not symmetrical).
        /// </summary>
        public CustomConnectionBase GetSide(bool left)
        {
            return left || IsSymetrical ? CustomKingTypeLeft : CustomKingTypeRight;
        }

        /// <summary>
        /// The connection of the side places at least one member.
        /// </summary>
        public bool HasCount(FrameSide side)
        {
            var connection = GetSide(side != FrameSide.Right);
            return connection?.Definition != null && connection.Definition.GetTotalBeamCount() > 0;
        }

        public void CopyLeftToRight()
        {
            CustomKingTypeRight = CustomKingTypeLeft?.CloneXML<CustomConnectionBase>();
        }
    }
}

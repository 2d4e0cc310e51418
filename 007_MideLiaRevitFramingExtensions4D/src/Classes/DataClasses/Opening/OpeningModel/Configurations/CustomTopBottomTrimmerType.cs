using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// The custom trimmers above the header (top) or below the sill (bottom) of an opening, left
    /// and right. When they are symmetrical the right side is a copy of the left one.
    /// </summary>
    public class CustomTopBottomTrimmerType
    {
        public CustomConnectionBase Left { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase Right { get; set; } = new CustomConnectionBase();

        public bool IsSymetrical { get; set; } = true;

        public CustomConnectionBase GetSide(bool left)
        {
            return left || IsSymetrical ? Left : Right;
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
            Right = Left?.CloneXML<CustomConnectionBase>();
        }
    }
}

using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// The custom trimmers above the header (top) or below the sill (bottom) of an opening, left
    /// and right. When they are symmetrical the right side is a copy of the left one. As a
    /// connection itself it is the one block of trimmers placed where only one side is framed
    /// (the bottom trimmers between joined openings); made from older settings it is the left one.
    /// </summary>
    public class CustomTopBottomTrimmerType : CustomConnectionBase
    {
        public CustomTopBottomTrimmerType()
        {
        }

        /// <summary>
        /// The custom trimmers made from the older settings: on both sides one item of the layer
        /// type placed studCount times.
        /// </summary>
        public CustomTopBottomTrimmerType(SerializedTypeByDepth type, bool isPreassembled, int studCount)
        {
            IsPreassembled = isPreassembled;
            Left = Create(type, studCount);
            Right = Create(type, studCount);
            IsSymetrical = true;
            Definition = Left.Definition;
        }

        public bool IsPreassembled { get; set; }

        private static CustomConnectionBase Create(SerializedTypeByDepth type, int studCount)
        {
            var item = type == null
                ? null
                : CustomConnectionMigration.CreateItem(new SerializedTypeByDepth(type), studCount, 0, type.Rotate180,
                    type.IsDepthDefinedByExternalSources);
            return CustomConnectionMigration.CreateConnection<CustomConnectionBase>("TopBottomTrimmer", item);
        }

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

        /// <summary>
        /// Makes the side place no members; symmetrical trimmers stop being symmetrical first, so
        /// the other side keeps its members.
        /// </summary>
        public void NullifyBeamCount(FrameSide side)
        {
            if (IsSymetrical)
            {
                CopyLeftToRight();
                IsSymetrical = false;
            }
            (side == FrameSide.Right ? Right : Left)?.NullifyBeamCount();
        }

        public void CopyLeftToRight()
        {
            Right = Left?.CloneXML<CustomConnectionBase>();
        }
    }
}

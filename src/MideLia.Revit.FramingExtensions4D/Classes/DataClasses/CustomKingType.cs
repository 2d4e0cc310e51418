using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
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
        public CustomKingType()
        {
        }

        /// <summary>
        /// The custom kings made from the older king settings: on each side one item of the king
        /// type placed studCount times at spacing, turned by 180 degrees as set for that side.
        /// The sides are symmetrical when both turns are the same.
        /// </summary>
        public CustomKingType(string typeFamilyName, string typeName, string typeUid, double width, double depth,
            bool rotate180First, bool rotate180Second, bool useCoreData, int studCount, double spacing)
        {
            CustomKingTypeLeft = CustomConnectionMigration.CreateConnection<CustomConnectionBase>("King",
                CustomConnectionMigration.CreateItem(
                    new SerializedTypeByDepth(typeFamilyName, typeName, typeUid, width, depth, rotate180First, useCoreData),
                    studCount, spacing, rotate180First, useCoreData));
            CustomKingTypeRight = CustomConnectionMigration.CreateConnection<CustomConnectionBase>("King",
                CustomConnectionMigration.CreateItem(
                    new SerializedTypeByDepth(typeFamilyName, typeName, typeUid, width, depth, rotate180Second, useCoreData),
                    studCount, spacing, rotate180Second, useCoreData));
            IsSymetrical = rotate180First == rotate180Second;
        }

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

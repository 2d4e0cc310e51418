using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    /// <summary>
    /// The bottom trimmers under the shared sill of two joined openings: a block of layered types
    /// for each side (left/right, or window side/door side for a door-to-window join), whether
    /// they are preassembled, and which side's first type the bottom cripples use.
    /// </summary>
    public class JoinedBottomTrimmer
    {
        public bool IsPreassembled { get; set; }

        /// <summary>
        /// Next to a door only one trimmer manager is placed, taken from the door or the window.
        /// </summary>
        public bool DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow { get; set; }

        /// <summary>
        /// The bottom cripples take the first type of the left block. Excludes the second flag.
        /// </summary>
        public bool UseFirstTrimerTypeForBottomCripple { get; set; }

        /// <summary>
        /// The bottom cripples take the first type of the right block.
        /// </summary>
        public bool UseSecondTrimerTypeForBottomCripple { get; set; }

        public TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> LeftLayeredTypes { get; set; } =
            new TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount>();

        public TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> RightLayeredTypes { get; set; } =
            new TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount>();

        /// <summary>
        /// The type the bottom cripples use, when one of the flags asks for a trimmer type; else
        /// null (the cripples keep their own type).
        /// </summary>
        public SerializedTypeByDepthAndCount GetBottomCrippleType()
        {
            if (UseFirstTrimerTypeForBottomCripple)
            {
                return LeftLayeredTypes?.Types?.FirstOrDefault();
            }
            if (UseSecondTrimerTypeForBottomCripple)
            {
                return RightLayeredTypes?.Types?.FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// The block of a side as a custom connection: one item for each layered type, placed its
        /// stud count times.
        /// </summary>
        private static CustomConnectionBase CreateConnection(TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> types)
        {
            var connection = CustomConnectionMigration.CreateConnection<CustomConnectionBase>("JoinedBottomTrimmer", null);
            foreach (var type in types?.Types?.Where(x => x != null) ?? Enumerable.Empty<SerializedTypeByDepthAndCount>())
            {
                connection.Definition.Items.Add(CustomConnectionMigration.CreateItem(new SerializedTypeByDepth(type), type.StudCount, 0,
                    type.Rotate180, type.IsDepthDefinedByExternalSources));
            }
            return connection;
        }

        /// <summary>
        /// The block of a door-to-window join where one trimmer manager is placed: the window side
        /// (left block) or the door side (right block).
        /// </summary>
        public CustomConnectionBase PickDoorOrWindow(bool window)
        {
            return CreateConnection(window ? LeftLayeredTypes : RightLayeredTypes);
        }

        /// <summary>
        /// The block for one side of the joint: pass 0 is the side of the left opening, pass 1 the
        /// side of the right one. A door on the left takes the door side (right) block on pass 0.
        /// </summary>
        public CustomConnectionBase Pick(bool leftIsDoor, int pass)
        {
            bool left = (pass == 0) != leftIsDoor;
            return CreateConnection(left ? LeftLayeredTypes : RightLayeredTypes);
        }

        /// <summary>
        /// The symbol of the first type of the left (or right) block for the layer width; the
        /// given symbol when the block has no type or it is not in the project.
        /// </summary>
        public FamilySymbol GetFirstSymbol(Document doc, double layerWidth, FamilySymbol symbol, bool left)
        {
            var type = (left ? LeftLayeredTypes : RightLayeredTypes)?.Types?.FirstOrDefault();
            return type?.GetSymbol(doc, layerWidth) ?? symbol;
        }

        /// <summary>
        /// The first type of the left (or right) block; one made from the given symbol when the
        /// block has none.
        /// </summary>
        public SerializedTypeByDepth GetFirstSymbol1(FamilySymbol symbol, bool left)
        {
            var type = (left ? LeftLayeredTypes : RightLayeredTypes)?.Types?.FirstOrDefault();
            return type ?? (symbol == null ? null : new SerializedTypeByDepth(symbol));
        }
    }
}

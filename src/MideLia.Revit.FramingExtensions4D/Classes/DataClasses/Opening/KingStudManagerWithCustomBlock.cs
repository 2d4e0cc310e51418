using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// King studs made from a custom king configuration (the outer kings of joined openings).
    /// </summary>
    public class KingStudManagerWithCustomBlock : KingStudManager
    {
        public KingStudManagerWithCustomBlock()
        {
        }

        public KingStudManagerWithCustomBlock(int count, CustomKingType customKingType) : base(count)
        {
            CustomKingType = customKingType;
        }

        public CustomKingType CustomKingType { get; set; }

        public double GetWidth(TotalFrame frame, Document doc, FrameSide side)
        {
            var connection = side == FrameSide.Left ? CustomKingType?.CustomKingTypeLeft : CustomKingType?.CustomKingTypeRight;
            return new BlockAnalyzer(connection, frame, doc).GetBlockWidth(true);
        }

        /// <summary>
        /// The spacing before the first king of the side's custom connection (the clear spacing
        /// when the configuration names none).
        /// </summary>
        public override double GetAdditionalOffset(FrameSide side)
        {
            var connection = side == FrameSide.Left ? CustomKingType?.CustomKingTypeLeft : CustomKingType?.CustomKingTypeRight;
            double? spacing = connection?.Definition?.Items?.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.JoinItemDefinition.Spacing;
            return spacing ?? ClearSpacing;
        }
    }
}

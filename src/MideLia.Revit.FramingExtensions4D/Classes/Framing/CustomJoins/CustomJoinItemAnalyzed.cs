using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// One member of a custom join, placed: the item it comes from with its type, the move from
    /// the join's start along the join (X axis) to the member's centre, the move across the layer
    /// (Y axis), the face of the layer it lies at and its index among the members of its item.
    /// </summary>
    public class CustomJoinItemAnalyzed
    {
        public CustomJoinItemWithType Item { get; set; }

        public FamilySymbolAndDimensionData Symbol { get; set; }

        public XYZ TranslationFromZeroXAxis { get; set; } = XYZ.Zero;

        public XYZ TranslationFromXAxisToYAxis { get; set; } = XYZ.Zero;

        public JoinItemRotatedPositionType IsExternalInternal { get; set; } = JoinItemRotatedPositionType.Center;

        public int IndexInGroup { get; set; }
    }
}

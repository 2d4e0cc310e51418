using System;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Sizes of the members of a custom block on a plate that is not turned by the slope: the
    /// members keep their section across the layer, but they are placed along another axis.
    /// </summary>
    public static class CustomBlockRotateBySlope
    {
        /// <summary>
        /// A recalculator of the member's size across the layer: the size the member has along
        /// sizeDirection (its B when turned by 90 degrees, else its depth) measured along
        /// placeDirection, in which the block is placed.
        /// </summary>
        public static Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> YPlaceByZ(XYZ sizeDirection, XYZ placeDirection)
        {
            return (item, symbol) =>
            {
                var definition = item.JoinItemDefinition;
                double size = definition.Rotate90 ? symbol?.B ?? 0 : symbol?.H ?? 0;
                return size.ConvertDistanceInSrcVectorToDistanceInDestVector(sizeDirection, placeDirection);
            };
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Lays out the members of a custom join. Along the join (the X axis) the items follow each
    /// other in order, each after its spacing, its members side by side (their B, or their depth
    /// when turned by 90 degrees); an item joined with the previous one starts where that one
    /// started. Across the layer (the Y axis, pointing to the external face) a member sits by its
    /// position: centred, at the external or internal face, outside a face or beside the centre.
    /// The distance modifiers turn distances measured square to the members into distances along
    /// the axes (for members not turned by a slope).
    /// </summary>
    public class CustomJoinAnalyzer
    {
        private const double Tolerance = 1e-6;

        private readonly CustomConnectionBase _connection;
        private readonly double _layerWidth;
        private readonly Document _doc;
        private readonly Func<double, double> _xDistanceModifier;
        private readonly Func<double, double> _yDistanceModifier;
        private Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> _ySizeRecalculator;

        public CustomJoinAnalyzer(CustomConnectionBase connection, double layerWidth, Document doc)
        {
            _connection = connection;
            _layerWidth = layerWidth;
            _doc = doc;
        }

        public CustomJoinAnalyzer(CustomConnectionBase connection, WallFramingManager frameManager,
            Func<double, double> xDistanceModifier = null, Func<double, double> yDistanceModifier = null)
            : this(connection, frameManager.Frame.GetCurrentLayerWidth(), frameManager.FrameHost.Document)
        {
            _xDistanceModifier = xDistanceModifier;
            _yDistanceModifier = yDistanceModifier;
        }

        /// <summary>
        /// Gives the size of a member across the layer (instead of its depth or B).
        /// </summary>
        public void SetYAxisSymbolSizeRecalculator(Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> recalculator)
        {
            _ySizeRecalculator = recalculator;
        }

        /// <summary>
        /// The members of a join at an end: all items run from the start along the X axis.
        /// </summary>
        public List<CustomJoinItemAnalyzed> AnalyzeEnd(XYZ startPoint, XYZ xAxis, XYZ yAxis)
        {
            var result = new List<CustomJoinItemAnalyzed>();
            double cursor = 0;
            double previousStart = 0;
            foreach (CustomJoinItemWithType item in GetPlacedItems())
            {
                cursor = PlaceItem(item, cursor, ref previousStart, xAxis, yAxis, 1, 0, result);
            }
            return result;
        }

        /// <summary>
        /// The members of a join at a T (or a ridge): items of side 1 run from the point along the
        /// X direction, items of side 2 the other way, centre items straddle the point. Side 1
        /// lies across the layer along the first normal, side 2 along the second; every member is
        /// moved further along its normal by the normal offset (the layer's centre off the point).
        /// </summary>
        public List<CustomJoinItemAnalyzed> AnalyzeT(XYZ zero, XYZ xDirection, XYZ normal1, XYZ normal2, double normalOffset = 0)
        {
            var result = new List<CustomJoinItemAnalyzed>();
            List<CustomJoinItemWithType> items = GetPlacedItems();

            double centreWidth = items.Where(x => IsCentre(x.JoinItemDefinition.Position)).Sum(x => GetItemWidth(x));
            double cursor1 = centreWidth / 2;
            double cursor2 = centreWidth / 2;
            double centreCursor = -centreWidth / 2;
            double previous1 = cursor1, previous2 = cursor2, previousCentre = centreCursor;
            foreach (CustomJoinItemWithType item in items)
            {
                ItemInJoinVm definition = item.JoinItemDefinition;
                if (IsCentre(definition.Position))
                {
                    centreCursor = PlaceItem(item, centreCursor, ref previousCentre, xDirection, normal1, 1, normalOffset, result);
                }
                else if (definition.Position.IsSide2())
                {
                    cursor2 = PlaceItem(item, cursor2, ref previous2, xDirection, normal2, -1, normalOffset, result);
                }
                else
                {
                    cursor1 = PlaceItem(item, cursor1, ref previous1, xDirection, normal1, 1, normalOffset, result);
                }
            }
            return result;
        }

        private static bool IsCentre(JoinItemPossition position)
        {
            return position == JoinItemPossition.Center || position == JoinItemPossition.Standart;
        }

        private List<CustomJoinItemWithType> GetPlacedItems()
        {
            return _connection?.Definition?.Items?
                       .Where(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0)
                       .ToList()
                   ?? new List<CustomJoinItemWithType>();
        }

        /// <summary>
        /// Places the item's members from the cursor on (in the sense of the sign along X) and
        /// returns the cursor after them.
        /// </summary>
        private double PlaceItem(CustomJoinItemWithType item, double cursor, ref double previousStart, XYZ xAxis, XYZ yAxis,
            int sign, double offsetAlongY, List<CustomJoinItemAnalyzed> result)
        {
            ItemInJoinVm definition = item.JoinItemDefinition;
            FamilySymbolAndDimensionData symbol = GetSymbol(item);
            double sizeX = GetSizeAlongJoin(definition, symbol);
            double sizeY = GetSizeAcrossLayer(item, symbol);

            if (definition.AllignType == JoinItemAllignType.JoinWithPrevious)
            {
                cursor = previousStart;
            }
            else
            {
                cursor += definition.Spacing;
            }
            previousStart = cursor;

            JoinItemRotatedPositionType face;
            double offsetY = GetOffsetAcrossLayer(definition, sizeY, out face);
            XYZ translationY = yAxis == null || yAxis.IsZeroLength() ? XYZ.Zero : yAxis.Normalize() * (ModifyY(offsetY) + offsetAlongY);

            for (int i = 0; i < definition.Count; i++)
            {
                double centre = cursor + sizeX / 2;
                result.Add(new CustomJoinItemAnalyzed
                {
                    Item = item,
                    Symbol = symbol,
                    TranslationFromZeroXAxis = xAxis.Normalize() * (sign * ModifyX(centre)),
                    TranslationFromXAxisToYAxis = translationY,
                    IsExternalInternal = face,
                    IndexInGroup = i
                });
                cursor += sizeX;
            }
            return cursor;
        }

        private double ModifyX(double distance)
        {
            return _xDistanceModifier?.Invoke(distance) ?? distance;
        }

        private double ModifyY(double distance)
        {
            return _yDistanceModifier?.Invoke(distance) ?? distance;
        }

        private double GetItemWidth(CustomJoinItemWithType item)
        {
            FamilySymbolAndDimensionData symbol = GetSymbol(item);
            return item.JoinItemDefinition.Spacing + item.JoinItemDefinition.Count * GetSizeAlongJoin(item.JoinItemDefinition, symbol);
        }

        private double GetDepth(ItemInJoinVm definition, FamilySymbolAndDimensionData symbol)
        {
            return definition.DepthByLayer && _layerWidth > Tolerance ? _layerWidth : symbol?.H ?? 0;
        }

        private double GetSizeAlongJoin(ItemInJoinVm definition, FamilySymbolAndDimensionData symbol)
        {
            return definition.Rotate90 ? GetDepth(definition, symbol) : symbol?.B ?? 0;
        }

        private double GetSizeAcrossLayer(CustomJoinItemWithType item, FamilySymbolAndDimensionData symbol)
        {
            if (_ySizeRecalculator != null)
            {
                return _ySizeRecalculator(item, symbol);
            }
            return item.JoinItemDefinition.Rotate90 ? symbol?.B ?? 0 : GetDepth(item.JoinItemDefinition, symbol);
        }

        /// <summary>
        /// The distance of the member's centre from the layer's centre, toward the external face.
        /// </summary>
        private double GetOffsetAcrossLayer(ItemInJoinVm definition, double sizeY, out JoinItemRotatedPositionType face)
        {
            double toFace = (_layerWidth - sizeY) / 2;
            double outside = (_layerWidth + sizeY) / 2;
            if (definition.Rotate90)
            {
                switch (definition.RotatedPosition)
                {
                    case JoinItemRotatedPositionType.Internal:
                        face = JoinItemRotatedPositionType.Internal;
                        return -toFace;
                    case JoinItemRotatedPositionType.Center:
                        face = JoinItemRotatedPositionType.Center;
                        return 0;
                    case JoinItemRotatedPositionType.ExternalOutside:
                    case JoinItemRotatedPositionType.OutsideNearConnectedWall:
                        face = JoinItemRotatedPositionType.ExternalOutside;
                        return outside;
                    case JoinItemRotatedPositionType.InternalOutside:
                        face = JoinItemRotatedPositionType.InternalOutside;
                        return -outside;
                    case JoinItemRotatedPositionType.CenterExternal:
                        face = JoinItemRotatedPositionType.CenterExternal;
                        return sizeY / 2;
                    case JoinItemRotatedPositionType.CenterInternal:
                        face = JoinItemRotatedPositionType.CenterInternal;
                        return -sizeY / 2;
                    case JoinItemRotatedPositionType.OppositeSideOfConnectedWall:
                        face = JoinItemRotatedPositionType.Internal;
                        return -toFace;
                    default:
                        face = JoinItemRotatedPositionType.External;
                        return toFace;
                }
            }
            switch (definition.Position)
            {
                case JoinItemPossition.ExternalSide1:
                case JoinItemPossition.ExternalSide2:
                    face = JoinItemRotatedPositionType.External;
                    return toFace;
                case JoinItemPossition.InternalSide1:
                case JoinItemPossition.InternalSide2:
                    face = JoinItemRotatedPositionType.Internal;
                    return -toFace;
                case JoinItemPossition.CenterSide1:
                    face = JoinItemRotatedPositionType.CenterExternal;
                    return sizeY / 2;
                case JoinItemPossition.CenterSide2:
                    face = JoinItemRotatedPositionType.CenterInternal;
                    return -sizeY / 2;
                default:
                    face = JoinItemRotatedPositionType.Center;
                    return 0;
            }
        }

        /// <summary>
        /// The item's type, taken at the layer's depth when the item asks for it.
        /// </summary>
        private FamilySymbolAndDimensionData GetSymbol(CustomJoinItemWithType item)
        {
            var single = new CustomConnectionBaseBase();
            single.Items.Add(item);
            FamilySymbol symbol = single.GetFirstSymbol(_doc, _layerWidth);
            return symbol == null ? null : new FamilySymbolAndDimensionData(symbol);
        }
    }
}

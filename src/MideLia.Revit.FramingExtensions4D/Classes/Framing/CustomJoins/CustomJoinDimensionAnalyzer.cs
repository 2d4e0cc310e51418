using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Sizes of a custom join measured along its X axis, from the members the CustomJoinAnalyzer
    /// lays out from the join's start: the whole extent, the extent of the first and the last item,
    /// the middle of the last item, and how far a stud can pass into the join. A stud passes
    /// members that lie at a face of the layer and is stopped by the first member (from the side it
    /// comes from) that covers the middle of the layer; the flange is that member's size along X.
    /// Distances are taken without the spacing before the first item unless said otherwise
    /// (callers add CustomConnectionBase.GetFirstItemSpacing() themselves).
    /// </summary>
    public class CustomJoinDimensionAnalyzer
    {
        private const double Tolerance = 1e-9;

        private readonly CustomConnectionBase _connection;
        private readonly double _layerWidth;
        private readonly CustomJoinAnalyzer _analyzer;

        public CustomJoinDimensionAnalyzer(CustomConnectionBase connection, double layerWidth, Document doc)
        {
            _connection = connection;
            _layerWidth = layerWidth;
            _analyzer = new CustomJoinAnalyzer(connection, layerWidth, doc);
        }

        /// <summary>The whole extent of the join, with or without the spacing before the first item.</summary>
        public double GetCustomDimension(XYZ xAxis, XYZ yAxis, bool includeFirstItemSpacing = true)
        {
            List<Member> members = GetMembers(xAxis, yAxis);
            if (members.Count == 0)
            {
                return 0;
            }
            double end = members.Max(x => x.End);
            return includeFirstItemSpacing ? end : end - GetFirstSpacing();
        }

        /// <summary>The extent of the join after its first item (from the first item's end to the join's end).</summary>
        public double GetCustomDimensionWithoutFirstItem(XYZ xAxis, XYZ yAxis)
        {
            List<Member> members = GetMembers(xAxis, yAxis);
            if (members.Count == 0)
            {
                return 0;
            }
            CustomJoinItemWithType firstItem = members[0].Item;
            double firstItemEnd = members.Where(x => x.Item == firstItem).Max(x => x.End);
            return Math.Max(0, members.Max(x => x.End) - firstItemEnd);
        }

        /// <summary>The size along X of the first item's members.</summary>
        public double GetCustomDimensionFirstItem(XYZ xAxis, XYZ yAxis)
        {
            List<Member> members = GetMembers(xAxis, yAxis);
            return members.Count == 0 ? 0 : GetItemExtent(members, members[0].Item);
        }

        /// <summary>The size along X of the last item's members.</summary>
        public double GetCustomDimensionLastItem(XYZ xAxis, XYZ yAxis)
        {
            List<Member> members = GetMembers(xAxis, yAxis);
            return members.Count == 0 ? 0 : GetItemExtent(members, members[members.Count - 1].Item);
        }

        /// <summary>The distance to the middle of the last item's members, without the first spacing.</summary>
        public double GetCustomDimensionToLastMidPoint(XYZ xAxis, XYZ yAxis)
        {
            List<Member> members = GetMembers(xAxis, yAxis);
            if (members.Count == 0)
            {
                return 0;
            }
            CustomJoinItemWithType lastItem = members[members.Count - 1].Item;
            List<Member> last = members.Where(x => x.Item == lastItem).ToList();
            double middle = (last.Min(x => x.Start) + last.Max(x => x.End)) / 2;
            return middle - GetFirstSpacing();
        }

        /// <summary>
        /// Coming from the join's start: the distance (without the first spacing) to the near face
        /// of the first member that stops a stud, its size along X and its index among the members.
        /// When no member stops it the stud passes the whole join (flange 0, index -1).
        /// </summary>
        public double GetPassThroughFromJoinStart(XYZ xAxis, XYZ yAxis, out double flangeOfElementThatStopsPassThrough,
            out int stoppingIndex)
        {
            flangeOfElementThatStopsPassThrough = 0;
            stoppingIndex = -1;
            List<Member> members = GetMembers(xAxis, yAxis);
            if (members.Count == 0)
            {
                return 0;
            }
            for (int i = 0; i < members.Count; i++)
            {
                if (members[i].CoversLayerMiddle)
                {
                    flangeOfElementThatStopsPassThrough = members[i].Size;
                    stoppingIndex = i;
                    return members[i].Start - GetFirstSpacing();
                }
            }
            return members.Max(x => x.End) - GetFirstSpacing();
        }

        /// <summary>
        /// Coming from the join's end: the distance from the join's start (without the first
        /// spacing) to the far face of the last member that stops a stud, its size along X and its
        /// index among the members. When no member stops it the stud passes down to the start
        /// (0, flange 0, index -1).
        /// </summary>
        public double GetPassThroughFromJoinEnd(XYZ xAxis, XYZ yAxis, out double flangeOfElementThatStopsPassThrough,
            out int stoppingIndex)
        {
            flangeOfElementThatStopsPassThrough = 0;
            stoppingIndex = -1;
            List<Member> members = GetMembers(xAxis, yAxis);
            for (int i = members.Count - 1; i >= 0; i--)
            {
                if (members[i].CoversLayerMiddle)
                {
                    flangeOfElementThatStopsPassThrough = members[i].Size;
                    stoppingIndex = i;
                    return members[i].End - GetFirstSpacing();
                }
            }
            return 0;
        }

        private double GetFirstSpacing()
        {
            return _connection?.GetFirstItemSpacing() ?? 0;
        }

        private static double GetItemExtent(List<Member> members, CustomJoinItemWithType item)
        {
            List<Member> ofItem = members.Where(x => x.Item == item).ToList();
            return ofItem.Max(x => x.End) - ofItem.Min(x => x.Start);
        }

        /// <summary>The members laid out from the join's start, in order, with their extents along X.</summary>
        private List<Member> GetMembers(XYZ xAxis, XYZ yAxis)
        {
            XYZ xUnit = xAxis.Normalize();
            XYZ yUnit = yAxis == null || yAxis.IsZeroLength() ? null : yAxis.Normalize();
            var result = new List<Member>();
            foreach (CustomJoinItemAnalyzed analyzed in _analyzer.AnalyzeEnd(XYZ.Zero, xAxis, yAxis))
            {
                ItemInJoinVm definition = analyzed.Item.JoinItemDefinition;
                double depth = definition.DepthByLayer && _layerWidth > Tolerance ? _layerWidth : analyzed.Symbol?.H ?? 0;
                double b = analyzed.Symbol?.B ?? 0;
                double sizeX = definition.Rotate90 ? depth : b;
                double sizeY = definition.Rotate90 ? b : depth;
                double centre = analyzed.TranslationFromZeroXAxis.DotProduct(xUnit);
                double offsetY = yUnit == null ? 0 : analyzed.TranslationFromXAxisToYAxis.DotProduct(yUnit);
                result.Add(new Member
                {
                    Item = analyzed.Item,
                    Start = centre - sizeX / 2,
                    End = centre + sizeX / 2,
                    Size = sizeX,
                    CoversLayerMiddle = Math.Abs(offsetY) < sizeY / 2 - Tolerance
                });
            }
            return result;
        }

        private class Member
        {
            public CustomJoinItemWithType Item { get; set; }

            public double Start { get; set; }

            public double End { get; set; }

            public double Size { get; set; }

            public bool CoversLayerMiddle { get; set; }
        }
    }
}

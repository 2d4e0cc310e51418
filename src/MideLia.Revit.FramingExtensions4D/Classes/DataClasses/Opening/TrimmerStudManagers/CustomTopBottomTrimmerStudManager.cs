/*
 * Answers width and distance questions for a custom top or bottom trimmer block on either side of
 * an opening, wrapping an ordinary TrimmerStudManager that still supplies the beams. The
 * constructor builds one CustomJoinDimensionAnalyzer per side from the custom type's left and
 * right definitions. Each query picks the analyzer for the given side and, where the result should
 * include it, adds the spacing of the first defined item. Any side other than FrameSide.Left is
 * treated as the right side.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Frame;
using DataObjects = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers
{
    public class CustomTopBottomTrimmerStudManager
    {
        public TrimmerStudManager TopBottomTrimmerStudManager;
        public DataObjects.CustomTopBottomTrimmerType CustomType;
        private double _currentLayerWidth;
        private readonly GeometryAnalyzer.ValueObjects.FrameVectorBase _fv;
        private readonly CustomJoinDimensionAnalyzer _analyzerLeft;
        private readonly CustomJoinDimensionAnalyzer _analyzerRight;

        public CustomTopBottomTrimmerStudManager(TrimmerStudManager topBottomTrimmerStudManager,
            DataObjects.CustomTopBottomTrimmerType customType, Document doc, double currentLayerWidth,
            GeometryAnalyzer.ValueObjects.FrameVectorBase fv)
        {
            _currentLayerWidth = currentLayerWidth;
            TopBottomTrimmerStudManager = topBottomTrimmerStudManager;
            CustomType = customType;
            _fv = fv;
            _analyzerLeft = new CustomJoinDimensionAnalyzer(customType.Left, currentLayerWidth, doc);
            _analyzerRight = new CustomJoinDimensionAnalyzer(customType.Right, currentLayerWidth, doc);
        }

        /// <summary>
        /// Discards the distance and returns only the flange that GetToLastConnectableMidPoint
        /// reports.
        /// </summary>
        public double GetLastConnectableElementFlange(FrameSide side)
        {
            var flanges = 0.0;
            GetToLastConnectableMidPoint(side, out flanges);
            return flanges;
        }

        /// <summary>
        /// Asks the side's analyzer for the pass-through distance from the join end, measured along
        /// the global X and Y axes rather than the frame vectors, and adds the first item spacing.
        /// For example, a dimension of 0.5 with a spacing of 0.1 returns 0.6. Any exception returns
        /// 0.
        /// </summary>
        public double GetToLastConnectableMidPoint(FrameSide side, out double flangeOfElementThatStopsPassThrough)
        {
            flangeOfElementThatStopsPassThrough = 0;
            try
            {
                var analyzer = _analyzerLeft;
                if (side != FrameSide.Left) analyzer = _analyzerRight;
                var count = 0;
                var dim = analyzer.GetPassThroughFromJoinEnd(XYZ.BasisX, XYZ.BasisY,
                    out flangeOfElementThatStopsPassThrough, out count);
                var fi = dim + GetFirstItemSpacing(side);
                return fi;
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Full custom dimension of the side's block along the frame's left-to-right and
        /// bottom-to-top vectors. By default the first item spacing is added; passing false returns
        /// the bare dimension.
        /// </summary>
        public double GetBlockWidth(FrameSide side, bool withFirstItemSpacing = true)
        {
            double width;
            if (side == FrameSide.Left) width = _analyzerLeft.GetCustomDimension(_fv.LeftToRight, _fv.BottomToTop, false);
            else
                width = _analyzerRight.GetCustomDimension(_fv.LeftToRight,
                    _fv.BottomToTop, false);
            if (withFirstItemSpacing) width += GetAdditionalOffset(side);
            return width;
        }


        public double GetWidthWithoutFirstElement(FrameSide side)
        {
            double width;
            if (side == FrameSide.Left)
                width = _analyzerLeft.GetCustomDimensionWithoutFirstItem(_fv.LeftToRight, _fv.BottomToTop);
            else
                width = _analyzerRight.GetCustomDimensionWithoutFirstItem(_fv.LeftToRight,
                    _fv.BottomToTop);
            return width;
        }


        /// <summary>
        /// Returns exactly the first item spacing; GetBlockWidth and GetDistanceToLastKingCenter
        /// add it through this method.
        /// </summary>
        internal double GetAdditionalOffset(FrameSide side)
        {
            return GetFirstItemSpacing(side);
        }

        /// <summary>
        /// Uses the spacing of the first item whose join definition has a count above zero,
        /// skipping null items and items without a definition; if no item qualifies, the result is
        /// 0. For example, items with counts 0, 2 and 1 give the spacing of the second item.
        /// </summary>
        public double GetFirstItemSpacing(FrameSide side)
        {
            double? space2;
            if (side == FrameSide.Left)
                space2 = CustomType.Left.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)
                    ?.JoinItemDefinition.Spacing;
            else
                space2 = CustomType.Right.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)
                    ?.JoinItemDefinition.Spacing;

            return space2 ?? 0;
        }

        /// <summary>
        /// Analyzer's dimension to the last item's midpoint plus the first item spacing.
        /// </summary>
        public double GetDistanceToLastKingCenter(FrameSide side)
        {
            double width;
            if (side == FrameSide.Left) width = _analyzerLeft.GetCustomDimensionToLastMidPoint(_fv.LeftToRight, _fv.BottomToTop);
            else
                width = _analyzerRight.GetCustomDimensionToLastMidPoint(_fv.LeftToRight, _fv.BottomToTop);
            return width + GetAdditionalOffset(side);
        }

        public double GetFirstItemDimension(FrameSide side)
        {
            double width;
            if (side == FrameSide.Left)
                width = _analyzerLeft.GetCustomDimensionFirstItem(_fv.LeftToRight, _fv.BottomToTop);
            else
                width = _analyzerRight.GetCustomDimensionFirstItem(_fv.LeftToRight, _fv.BottomToTop);
            return width;
        }

        public double GetLastItemDimension(FrameSide side)
        {
            double width;
            if (side == FrameSide.Left)
                width = _analyzerLeft.GetCustomDimensionLastItem(_fv.LeftToRight, _fv.BottomToTop);
            else
                width = _analyzerRight.GetCustomDimensionLastItem(_fv.LeftToRight, _fv.BottomToTop);
            return width;
        }

        /// <summary>
        /// True when the side's definition has at least one beam; the overload without a side is
        /// true when either side does.
        /// </summary>
        public bool HasCount(FrameSide side)
        {
            if (side == FrameSide.Left)
                return CustomType.Left.Definition.GetTotalBeamCount() > 0;

            return CustomType.Right.Definition.GetTotalBeamCount() > 0;
        }

        public bool HasCount()
        {
            return HasCount(FrameSide.Left) || HasCount(FrameSide.Right);
        }

        /// <summary>
        /// Beams come only from the wrapped manager; this type only delegates.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return TopBottomTrimmerStudManager.GetAllBeams(doc);
        }
    }
}

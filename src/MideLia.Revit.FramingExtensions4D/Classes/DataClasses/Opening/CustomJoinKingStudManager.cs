using System.Linq;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Measures the kings of an opening made from a custom king configuration: widths of the
    /// blocks on each side, the spacing before the first king and the distance to the last
    /// king's center, measured across the frame's left-to-right direction.
    /// </summary>
    public class CustomJoinKingStudManager
    {
        private readonly FrameVectorBase _fv;
        private readonly CustomJoinDimensionAnalyzer _analyzerLeft;
        private readonly CustomJoinDimensionAnalyzer _analyzerRight;

        public CustomJoinKingStudManager(KingStudManager kingStudManager, CustomKingType customKingType, Document doc,
            double currentLayerWidth, FrameVectorBase fv)
        {
            KingStudManager = kingStudManager;
            CustomKingType = customKingType;
            _fv = fv;
            _analyzerLeft = new CustomJoinDimensionAnalyzer(customKingType.CustomKingTypeLeft, currentLayerWidth, doc);
            _analyzerRight = new CustomJoinDimensionAnalyzer(customKingType.CustomKingTypeRight, currentLayerWidth, doc);
        }

        public KingStudManager KingStudManager { get; }

        public CustomKingType CustomKingType { get; }

        private CustomJoinDimensionAnalyzer Analyzer(FrameSide side)
        {
            return side == FrameSide.Left ? _analyzerLeft : _analyzerRight;
        }

        /// <summary>
        /// The spacing before the first king of the side.
        /// </summary>
        public double GetAdditionalOffset(FrameSide side)
        {
            var connection = side == FrameSide.Left ? CustomKingType.CustomKingTypeLeft : CustomKingType.CustomKingTypeRight;
            double? spacing = connection?.Definition?.Items?.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.JoinItemDefinition.Spacing;
            return spacing ?? 0;
        }

        /// <summary>
        /// Width of the side's king block with the spacing before it.
        /// </summary>
        public double GetOffsetWidth(FrameSide side)
        {
            return Analyzer(side).GetCustomDimension(_fv.LeftToRight, _fv.BottomToTop, false) + GetAdditionalOffset(side);
        }

        public double GetDistanceToLastKingCenter(FrameSide side)
        {
            return Analyzer(side).GetCustomDimensionToLastMidPoint(_fv.LeftToRight, _fv.BottomToTop) + GetAdditionalOffset(side);
        }

        public double GetFirstItemDimension(FrameSide side)
        {
            return Analyzer(side).GetCustomDimensionFirstItem(_fv.LeftToRight, _fv.BottomToTop);
        }

        public double GetLastItemDimension(FrameSide side)
        {
            return Analyzer(side).GetCustomDimensionLastItem(_fv.LeftToRight, _fv.BottomToTop);
        }

        public bool HasCount(FrameSide side)
        {
            var connection = side == FrameSide.Left ? CustomKingType.CustomKingTypeLeft : CustomKingType.CustomKingTypeRight;
            return connection?.Definition != null && connection.Definition.GetTotalBeamCount() > 0;
        }

        public bool HasCount()
        {
            return HasCount(FrameSide.Left) || HasCount(FrameSide.Right);
        }
    }
}

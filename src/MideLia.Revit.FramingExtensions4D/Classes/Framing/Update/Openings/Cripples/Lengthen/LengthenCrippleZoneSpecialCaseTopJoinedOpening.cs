using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen
{
    /// <summary>
    /// At an outer end of a joined opening without kings the header lies on the outer trimmers
    /// that end under it, so the cripple zone over the header reaches over them too and gets
    /// cripples there at the zone's spacing.
    /// </summary>
    public class LengthenCrippleZoneSpecialCaseTopJoinedOpening
    {
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public LengthenCrippleZoneSpecialCaseTopJoinedOpening(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// The placement of the top cripples of the segment with the zone lengthened at the
        /// outer ends without kings: the positions move by the lengthening on the left, and
        /// further positions at the placement's spacing are added over the lengthened parts.
        /// The placement is returned as it is when the segment has no such end.
        /// </summary>
        public CripplePlacementData LengthenTopCrippleZone(TopCripleCreationData topCrippleData,
            CripplePlacementData placementData, JoinedFrameOpening jOpening, WallFramingManager frameManager,
            FrameOpening fOpening)
        {
            var inBetweens = topCrippleData?.SharedSegment?.InBetweens;
            if (placementData == null || inBetweens == null || inBetweens.Count == 0)
            {
                return placementData;
            }

            double left = 0;
            double right = 0;
            if (inBetweens.First().IsMostLeftInBetweenInJoinedOpening &&
                !(jOpening.LeftKingManager?.CustomKingType?.HasCount(FrameSide.Left) ?? false))
            {
                left = GetWidthUnderHeader(jOpening.LeftTrimmerManager?.CustomTrimmerType?.GetSide(true));
            }
            if (inBetweens.Last().IsMostRightInBetweenInJoinedOpening &&
                !(jOpening.RightKingManager?.CustomKingType?.HasCount(FrameSide.Right) ?? false))
            {
                right = GetWidthUnderHeader(jOpening.RightTrimmerManager?.CustomTrimmerType?.GetSide(false));
            }
            if (left <= Tolerance && right <= Tolerance)
            {
                return placementData;
            }

            var result = new CripplePlacementData
            {
                Length = placementData.Length + left + right,
                Spacing = placementData.Spacing
            };
            var positions = placementData.Positions.Select(x => x + left).ToList();
            if (placementData.Spacing > Tolerance && positions.Count > 0)
            {
                for (double p = positions.First() - placementData.Spacing; p > Tolerance; p -= placementData.Spacing)
                {
                    positions.Insert(0, p);
                }
                for (double p = positions.Last() + placementData.Spacing; p < result.Length - Tolerance; p += placementData.Spacing)
                {
                    positions.Add(p);
                }
            }
            result.Positions = positions;
            return result;
        }

        /// <summary>
        /// Width of the trimmer items next to the opening, taken outward up to the first one that
        /// does not end under the header.
        /// </summary>
        private double GetWidthUnderHeader(CustomTrimmerConnection connection)
        {
            var items = connection?.Definition?.Items;
            if (items == null)
            {
                return 0;
            }
            double layerWidth = _frame.GetCurrentLayerWidth();
            double width = 0;
            foreach (var item in items.Where(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0))
            {
                if (!EndsUnderHeader(item.JoinItemDefinition.TrimmerData.TrimmerType))
                {
                    break;
                }
                width += item.GetItemSideWidth(_doc, layerWidth);
            }
            return width;
        }

        private static bool EndsUnderHeader(TrimmerType type)
        {
            return type == TrimmerType.BottomFrameToHeader || type == TrimmerType.SillToHeader
                   || type == TrimmerType.SplittedSillToHeader || type == TrimmerType.SplittedSillToSplittedHeader
                   || type == TrimmerType.SillToSplittedHeader;
        }
    }
}

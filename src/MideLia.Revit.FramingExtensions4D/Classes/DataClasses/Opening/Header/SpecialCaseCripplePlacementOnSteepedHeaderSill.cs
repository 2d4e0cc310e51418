/*
 * Works out the bound curve for a cripple placed under a header or over a sill whose bottom
 * profile steps through a vertical segment. The constructor computes one extension distance from
 * the stud and header or sill join widths. GetCrippleBoundCurveFromBeam then checks whether the
 * current segment is a horizontal beside a vertical with a further segment past it. If so, it
 * returns the beam's line extended by that distance; otherwise it hands the work to
 * SpecialCaseLengthenCrippleZone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    public class SpecialCaseCripplePlacementOnSteepedHeaderSill
    {
        /// <summary>
        /// Ordered profile segments. Neighbours are found by index in this list, so its order
        /// defines which segments are adjacent.
        /// </summary>
        private readonly List<BottomProfileSegment> _allSegments;
        private readonly Predicate<BottomProfileSegment> _isVertical;
        /// <summary>
        /// Computed once in the constructor and applied to both ends of the curve.
        /// </summary>
        private readonly double _lengthenDistance;
        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public SpecialCaseCripplePlacementOnSteepedHeaderSill(List<BottomProfileSegment> allSegments,
            Predicate<BottomProfileSegment> isVertical, TotalFrame frame, FrameOpening fOpening, Document doc, bool isHeader)
        {
            _doc = doc;
            _frame = frame;
            _fOpening = fOpening;
            _allSegments = allSegments;
            _isVertical = isVertical;
            _lengthenDistance = GetLengthenDistance(frame, fOpening, doc, isHeader);
        }

        /// <summary>
        /// Sums half the side width of the vertical stud block's first join item and half that of
        /// the header's (or sill's) last join item. Example: widths 0.125 and 0.25 give 0.0625 +
        /// 0.125 - 0.0001 = 0.1874. Any exception is swallowed and returns the sum reached so far,
        /// without the 0.0001 reduction.
        /// </summary>
        private double GetLengthenDistance(TotalFrame frame, FrameOpening fOpening, Document doc, bool isHeader)
        {
            double ret = 0;

            try
            {
                var verticalStud = frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block;
                double? width2 =
                    verticalStud.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)
                        ?.GetItemSideWidth(doc, frame.GetCurrentLayerWidth());

                if (width2.HasValue)
                {
                    ret += width2.Value / 2;
                }

                if (isHeader)
                {
                    double? width1 =
                        fOpening.OpeningSettings.CustommHeaderType.Definition.Items
                            .LastOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.GetItemSideWidth(doc, frame.GetCurrentLayerWidth());

                    if (width1.HasValue)
                    {
                        ret += width1.Value / 2;
                    }
                }
                else
                {
                    double? width1 =
                        fOpening.OpeningSettings.CustomSillType.Definition.Items
                            .LastOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.GetItemSideWidth(doc, frame.GetCurrentLayerWidth());

                    if (width1.HasValue)
                    {
                        ret += width1.Value / 2;
                    }
                }

                // The small reduction is skipped when no width was found, so the result stays 0
                // rather than going negative.
                if (!ret.IsZero())
                {
                    ret -= .0001;
                }
            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// The out flag is always false on the extension path; only the delegated path can set it.
        /// </summary>
        public Curve GetCrippleBoundCurveFromBeam(FamilyInstance beam, BottomProfileSegment currentSegment,out bool doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes)
        {
            doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = false;
            if (!IsSegmentHighestHorizontalInSteepedThreeSegmentSituation(currentSegment))
            {
                var spCase = new SpecialCaseLengthenCrippleZone(_fOpening, _frame, _doc, _allSegments);
                return spCase.GetCrippleBoundCurveFromBeam(beam, currentSegment,out doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes);
            }

            // The beam's location line is copied, so the beam's own geometry is not touched by
            // LenthenCurve.
            return ((Curve)beam.GetLocationCurveLineAsCopy())
                .LenthenCurve(_lengthenDistance, _lengthenDistance);
        }

        /// <summary>
        /// Requires both the opening-level special case and a matching neighbour pattern. Errors
        /// count as false, which sends the caller to the delegated path.
        /// </summary>
        private bool IsSegmentHighestHorizontalInSteepedThreeSegmentSituation(BottomProfileSegment currentSegment)
        {
            try
            {
                if (LengthenCrippleZoneSpecialCase.IsSpecialCase(_fOpening, _frame))
                {
                    return GetThreeSegmentJoinWithVertical(currentSegment) != null;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// The previous-side check wins: if the previous segment is vertical but nothing lies
        /// before it, the next side is not tried. Example: segments [H0, V1, H2] with current H2
        /// (index 2) gives Vertical V1, PreVertical H0, PostVertical H2.
        /// </summary>
        private ThreeSegmentsJoin GetThreeSegmentJoinWithVertical(BottomProfileSegment currentSegment)
        {
            try
            {
                int index = GetIndex(currentSegment);
                bool preIsVertical = IsVertical(index - 1);
                bool postIsVertical = IsVertical(index + 1);
                if (preIsVertical)
                {
                    BottomProfileSegment pre2 = GetSegment(index - 2);
                    if (pre2 != null)
                    {

                        return new ThreeSegmentsJoin(GetSegment(index - 1), pre2, GetSegment(index));
                    }
                }
                else if (postIsVertical)
                {
                    BottomProfileSegment post2 = GetSegment(index + 2);
                    if (post2 != null)
                    {
                        // The order here mirrors the previous-side case, so PreVertical is always
                        // the segment before the vertical in list order.
                        return new ThreeSegmentsJoin(GetSegment(index + 1), currentSegment, post2);
                    }
                }

            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Indices outside the list count as not vertical, so profile ends need no special
        /// handling.
        /// </summary>
        private bool IsVertical(int index)
        {
            BottomProfileSegment segment = GetSegment(index);

            return segment != null && _isVertical(segment);
        }

        /// <summary>
        /// Returns null rather than throwing for out-of-range indices, including negatives such as
        /// index - 2 on the first segment.
        /// </summary>
        private BottomProfileSegment GetSegment(int index)
        {
            if (index >= 0 && index < _allSegments.Count)
            {
                return _allSegments[index];
            }

            return null;
        }

        private int GetIndex(BottomProfileSegment currentSegment)
        {
            return _allSegments.IndexOf(currentSegment);
        }

        /// <summary>
        /// In the shown code, only whether an instance is null is read; the three fields are not
        /// used.
        /// </summary>
        private class ThreeSegmentsJoin
        {
            public BottomProfileSegment Vertical;
            public BottomProfileSegment PreVertical;
            public BottomProfileSegment PostVertical;

            public ThreeSegmentsJoin(BottomProfileSegment vertical, BottomProfileSegment preVertical,
                BottomProfileSegment postVertical)
            {
                Vertical = vertical;
                PreVertical = preVertical;
                PostVertical = postVertical;
            }
        }
    }
}

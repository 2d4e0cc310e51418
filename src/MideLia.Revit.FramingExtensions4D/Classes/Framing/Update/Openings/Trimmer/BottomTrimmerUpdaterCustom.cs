/*
 * Rebuilds the bottom trimmer studs under an opening's sill, one side at a time. The factory wraps
 * the opening in a BottomTrimmerUpdaterCustom, whose base constructor builds the shared sill
 * wrapper once for both sides. Update handles the left segment and then the right one. For each
 * side, the segment's beam slots are resized to the block, and the block is analyzed into placed
 * items. For each item, the base class computes a curve from the bottom plate to the sill, and
 * CreateUpdate then moves or creates the beam in slot totalCounter.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    public class BottomTrimmerUpdaterFactory
    {
        public static IUpdater Create(WallFramingManager frameManager, FramingHost frameHost,
                                      Document doc, TotalFrame totalWallFrame, FrameOpening fOpening, Level l,
                                      IProfileIntersectionProvider intersectManager)
        {
            return new BottomTrimmerUpdaterCustom(frameManager, fOpening, intersectManager);
        }
    }

    public partial class BottomTrimmerUpdaterCustom : BottomTrimmerUpdaterBase, IUpdater
    {
        public BottomTrimmerUpdaterCustom(WallFramingManager frameManager, FrameOpening fOpening,
                                          IProfileIntersectionProvider intersectManager)
            : base(frameManager, intersectManager, fOpening.OpeningInfo.OpeningUID,
                   new SharedSegmentAndSill(fOpening, frameManager.FrameHost.Document, frameManager.Frame.CommonWallFrameInfo.FrameV, frameManager.Frame.GetCurrentLayerWidth()))
        {
            _fOpening = fOpening;
        }

        /// <summary>
        /// The left and right bottom trimmers are updated separately. Each side is pushed inward,
        /// with the right side using the negated left-to-right direction.
        /// </summary>
        public void Update()
        {
            try
            {
                if (_fOpening?.BottomTrimmerStudsManager != null)
                {
                    Update(_fOpening.BottomTrimmerStudsManager.GetLeftSegment(),
                           _fOpening.OpeningSettings.CustomBottomTrimmerType.Left,
                           _frame.CommonWallFrameInfo.FrameV.LeftToRight,
                           _fOpening.GetSideOffsetForBottomTrimmerLeft(_doc, _frame, true));
                    // The right side passes no third argument to its side-offset call, unlike the
                    // left side.
                    Update(_fOpening.BottomTrimmerStudsManager.GetRightSegment(),
                           _fOpening.OpeningSettings.CustomBottomTrimmerType.Right,
                           _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), _fOpening.GetSideOffsetForBottomTrimmerRight(_doc, _frame));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the bottom trimmers of one side of the opening from the block: one stud per
        /// item, standing offset from the side's segment against the push vector and stepped along
        /// it by the item's place in the block, from the bottom plate up to the sill.
        /// </summary>
        public void Update(VerticalFrameSegment segment, CustomConnectionBase block, XYZ pushVector, double offset)
        {
            // With no profile curve or no block, the side's existing beams are left as they are.
            if (segment?.ProfileCurve == null || block == null)
            {
                return;
            }

            // This sizes the segment's beam slots to the block's total beam count, so that
            // FramingBeams[totalCounter] in the base methods refers to a slot.
            UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, block.Definition.GetTotalBeamCount(), _doc);
            // Both ends move against the push vector. For example, with an offset of 0.1 and a
            // push of LeftToRight, the points shift 0.1 in the right-to-left direction.
            var offsetVector = pushVector.Negate() * offset;
            var bottomStartPoint = segment.ProfileCurve.GetStartPoint().Add(offsetVector);
            var bottomEndPoint = segment.ProfileCurve.GetEndPoint().Add(offsetVector);
            var analyzed = new CustomJoinAnalyzer(block, _frameManager).AnalyzeEnd(bottomStartPoint, pushVector,
                _frame.CommonWallFrameInfo.FrameV.Normal);

            // topOffset stays 0 when the sill has no sill beams, so it takes nothing off the cut
            // length below.
            double topOffset = 0;
            if (_sill.Sill.HasSillBeams(_doc))
            {
                _sill.GetTopOffsetForBottomTrimmer(0, out topOffset);
            }

            // This links the trimmer segment to the sill's bottom segment as its top.
            segment.TopUID = _sill.Sill.BottomSegment.UID;
            int totalCounter = 0;
            foreach (var item in analyzed)
            {
                double topOffsetParam = 0;
                // The intersections are searched at the item's X-axis offset, before the Y-axis
                // shift on the next line.
                var insertCurve = GetBottomTrimmerInsertCurve(segment, _sill, _openingUid, bottomEndPoint.Add(item.TranslationFromZeroXAxis),
                    _frame.CommonWallFrameInfo.FrameV.BottomToTop, totalCounter, bottomStartPoint.Add(item.TranslationFromZeroXAxis),
                    out var point, ref topOffsetParam);
                insertCurve = insertCurve.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis));
                // Half of each offset is taken off the curve length. For example, 2.0 - 0.1/2 -
                // 0.05/2 = 1.925 for a length of 2.0, a topOffset of 0.1 and a topOffsetParam of
                // 0.05. CreateUpdate compares this value against its minimum length thresholds.
                CreateUpdate(segment, totalCounter, insertCurve, item, insertCurve.Length - topOffset / 2 - topOffsetParam / 2);
                totalCounter++;
            }

            // This runs after every item is placed, even when some beams were skipped or deleted.
            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, block);
        }

        readonly FrameOpening _fOpening;
    }
}

/*
 * Builds or updates the bottom trimmers below a sill for joined openings from a custom block. Each
 * item the block's analyzer yields becomes one member placed along the segment. The base class
 * trims each member's line to the sill and the bottom plates, and the base's CreateUpdate then
 * places it. GetBottomTrimmerInsertCurveBase runs the same line computation for a bare curve.
 */
using MideLia.ElementUtils.StorageClasses;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    public partial class BottomTrimmerJoinedOpeningUpdaterCustom : BottomTrimmerUpdaterBase
    {
        public BottomTrimmerJoinedOpeningUpdaterCustom(WallFramingManager frameManager,
            IProfileIntersectionProvider intersectManager, string openingUid, SharedSegmentAndSill sill) : base(
            frameManager, intersectManager, openingUid, sill)
        {
        }


        public void CreateUpdateBottomTrimmerBySide(BottomTrimmerStudManagerWithCustomBlock bottomTrimmerManager,
            VerticalFrameSegment segment, XYZ pushVector)
        {
            try
            {
                if (segment?.ProfileCurve == null)
                {
                    return;
                }

                var block = bottomTrimmerManager.CustomTrimmerType;

                // Sizes the segment's beam slots to the block's beam count first; totalCounter
                // below indexes those slots, so the number of analyzed items and the number of
                // slots must agree.
                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, block.Definition.GetTotalBeamCount(), _doc);

                var bottomStartPoint = segment.ProfileCurve.GetStartPoint();
                var bottomEndPoint = segment.ProfileCurve.GetEndPoint();

                if (bottomStartPoint == null)
                {
                    return;
                }

                var totalCounter = 0;

                var customJoinAnalyzer = new CustomJoinAnalyzer(block, _frameManager);

                var analyzed = customJoinAnalyzer.AnalyzeT(bottomStartPoint, pushVector, _frame.CommonWallFrameInfo.FrameV.Normal, _frame.CommonWallFrameInfo.FrameV.Normal);

                foreach (var item in analyzed)
                {
                    // Each item is offset from the block origin; the same shift moves both ends,
                    // so the line keeps its direction.
                    var insertCurveStart = bottomStartPoint.Add(item.TranslationFromZeroXAxis);
                    var insertCurveEnd = bottomEndPoint.Add(item.TranslationFromZeroXAxis);

                    // Links the segment's top to the sill's bottom segment; the value is the same
                    // on every pass.
                    segment.TopUID = _sill.Sill.BottomSegment.UID;

                    double topOffsetParam = 0;
                    double topOffset = 0;

                    // topOffset stays 0 when the sill has no beams.
                    if (_sill.Sill.HasSillBeams(_doc))
                    {
                        _sill.GetTopOffsetForBottomTrimmer(0, out topOffset);
                    }

                    var insertCurve = GetBottomTrimmerInsertCurve(segment, _sill, _openingUid, insertCurveEnd,
                        _frame.CommonWallFrameInfo.FrameV.BottomToTop, totalCounter, insertCurveStart, out var point, ref topOffsetParam);

                    // The second item offset is applied after trimming, so the sill and plate hits
                    // are found on the line shifted only by TranslationFromZeroXAxis.
                    insertCurve = insertCurve.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis));

                    // Half the sill offset and half the bottom plate width are taken off. For
                    // example, a 2.0 line with topOffset 0.1 and plate width 0.2 gives 2.0 - 0.05
                    // - 0.1 = 1.85, which CreateUpdate then checks against the minimum lengths.
                    var elementCutLength = insertCurve.GetLength() - topOffset / 2 - topOffsetParam / 2;

                    CreateUpdate(segment, totalCounter, insertCurve, item, elementCutLength);

                    totalCounter++;
                }
            }
            catch
            {
            }
        }

        public Curve GetBottomTrimmerInsertCurveBase(Curve curve, SharedSegmentAndSill openingSill, string openingUid)
        {
            // A throwaway left-side segment at slot 0 lets the shared computation run on a plain
            // curve, with the curve's end 0 as start and end 1 as end; the plate hit and plate
            // width it reports are discarded.
            var seg = new VerticalFrameSegment(curve, 0, FrameSide.Left);
            const int totalCounter = 0;

            double topOffsetParam = 0;

            return GetBottomTrimmerInsertCurve(seg, openingSill, openingUid, curve.GetEndPoint(1),
                _frame.CommonWallFrameInfo.FrameV.BottomToTop, totalCounter, curve.GetEndPoint(0), out var point,
                    ref topOffsetParam);
        }
    }
}

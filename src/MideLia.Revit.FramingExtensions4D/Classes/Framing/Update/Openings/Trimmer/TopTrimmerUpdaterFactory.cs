/*
 * Holds a factory that always returns a TopTrimmerUpdaterCustom for an opening, and the top
 * trimmer updater for joined openings. Update mirrors the bottom-trimmer flow above a header. It
 * sizes the segment's beam slots to the custom block and shifts the segment back against
 * pushVector by offset. For each analyzed block item it computes a trimmed line, a cut length and
 * a too-short flag, and hands them to a per-slot Update overload with the same index. After the
 * loop it sets a build-in-place parameter from the block.
 */
using MideLia.Common;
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
    public class TopTrimmerUpdaterFactory
    {
        /// <summary>
        /// Only frameManager, fOpening and intersectManager are used; the other arguments do not
        /// affect the result.
        /// </summary>
        public static IUpdater Create(WallFramingManager frameManager, FramingHost frameHost,
                                      Document doc, TotalFrame totalWallFrame, FrameOpening fOpening, Level l,
                                      IProfileIntersectionProvider intersectManager)
        {
            return new TopTrimmerUpdaterCustom(frameManager, fOpening, intersectManager);
        }
    }

    public partial class TopTrimmerJoinedOpeningUpdaterCustom : TopTrimmerUpdaterCustom
    {
        /// <summary>
        /// Built with a null opening; the opening id and header are passed to each Update call.
        /// </summary>
        public TopTrimmerJoinedOpeningUpdaterCustom(WallFramingManager frameManager, IProfileIntersectionProvider intersectManager)
            : base(frameManager, null, intersectManager)
        {
        }


        public void Update(VerticalFrameSegment segment, CustomConnectionBase block,
                           XYZ pushVector, double offset, string openingUid, SharedSegmentAndHeader openingHeader)
        {
            try
            {
                if (segment?.ProfileCurve == null)
                    return;

                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, block.Definition.GetTotalBeamCount(), _doc);

                // For example, pushVector (1,0,0) and offset 0.5 give (-0.5,0,0), moving both
                // segment ends half a unit against the push direction.
                var offsetVector = pushVector.Negate() * offset;
                var topStartPoint = segment.ProfileCurve.GetStartPoint().Add(offsetVector);
                var topEndPoint = segment.ProfileCurve.GetEndPoint().Add(offsetVector);

                if (topStartPoint == null)
                    return;

                var transform = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
                var totalCounter = 0;

                var customJoinAnalyzer = new CustomJoinAnalyzer(block, _frameManager);

                var analyzed = customJoinAnalyzer.AnalyzeT(topStartPoint, pushVector, _frame.CommonWallFrameInfo.FrameV.Normal,
                    _frame.CommonWallFrameInfo.FrameV.Normal);

                foreach (var item in analyzed)
                {
                    var insertCurveStart = topStartPoint.Add(item.TranslationFromZeroXAxis);
                    var insertCurveEnd = topEndPoint.Add(item.TranslationFromZeroXAxis);

                    // Besides the line, this reports the member hit, whether sill beams exist, and
                    // the two offsets used for the cut length.
                    var insertLine = GetTopTrimmerInsertLine(segment, openingHeader, openingUid, insertCurveEnd, transform,
                        totalCounter, insertCurveStart, out var point, out var hasSillBeams, out var topOffset,
                        out var topOffsetParam);

                    var vector = VectorUtils.GetVectorOfCurve(insertLine);

                    // Same cut-length rule as for bottom trimmers: half of each offset is taken
                    // off the line length.
                    var elementCutLength = insertLine.GetLength() - topOffset / 2 - topOffsetParam / 2;

                    // Only flagged here; the overload decides what happens to a member that is too
                    // short.
                    var cutLengthTooLow = elementCutLength < _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.TopTrimmerStud);

                    Update(segment, totalCounter, cutLengthTooLow, vector, transform, hasSillBeams, insertLine, item, point, openingUid, elementCutLength, openingHeader);
                    totalCounter++;
                }

                // Runs once, after all items are placed.
                MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, block);
            }
            catch
            {
            }
        }

        public Curve GetTopTrimmerInsertCurveBase(Curve curve, SharedSegmentAndHeader openingHeader, string openingUid)
        {
            var seg = new VerticalFrameSegment(curve, 0, FrameSide.Left);

            const int totalCounter = 0;

            // The curve's end 1 acts as the end and end 0 as the start; every output other than
            // the line is dropped.
            return GetTopTrimmerInsertLine(seg, openingHeader, openingUid, curve.GetEndPoint(1),
                _frame.CommonWallFrameInfo.FrameV.BottomToTop, totalCounter, curve.GetEndPoint(0), out var point,
                out var hasSillBeams, out var topOffset, out var topOffsetParam);
        }
    }
}

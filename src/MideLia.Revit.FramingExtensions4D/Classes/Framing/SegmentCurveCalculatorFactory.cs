/*
 * Chooses the miter-lengthening calculator from the requested plate side and its plate count. A
 * side with more than one plate gets the perpendicular variant when corner ridges are set for that
 * side, and otherwise the short-plates variant, which also receives plateSubNumber. Every other
 * case gets the base calculator, which ignores isBottom, plateSideWidth and plateSubNumber.
 */
using System;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    public class SegmentCurveCalculatorFactory
    {
        public static ILengthenCurveToApplyMitterCalculator GetCurvesCalculator(
            bool isBottom, TotalFrame frame, bool useDlr,
            double plateSubNumberDForDlr,
            double angleWithGround,
            Func<string, ProfileNode> topNodeSearch, double pitchForDlrCalculation, bool isVertical, double plateSideWidth, int plateSubNumber)
        {
            // A null frame skips both multi-plate checks and falls through to the base calculator.
            if (isBottom && frame != null && PlateFrameExtensionUtils.GetBottomPlateCount(frame) > 1)
            {
                if (frame.GetDefaultFrameInfo().RidgeSettings.IsBottomCornerRidges())
                {
                    
                    return new LengthenSegmentCurveToApplyMitterCalculatorMultiPlatesWithPerpenicular(isBottom, useDlr,
                        plateSubNumberDForDlr, angleWithGround, topNodeSearch, pitchForDlrCalculation, isVertical, plateSideWidth);
                }
                else
                {
                    return new LengthenSegmentCurveToApplyMitterCalculatorMultiPlatesWithPerpenicularShortPlates(isBottom, useDlr,
                        plateSubNumberDForDlr, angleWithGround, topNodeSearch, pitchForDlrCalculation, isVertical, plateSideWidth, plateSubNumber);
                }
            }

            // Reached for a top request, or for a bottom request with one plate; the latter fails
            // the isBottom test here too and drops to the base calculator.
            if (!isBottom && frame != null && PlateFrameExtensionUtils.GetTopPlateCount(frame) > 1)
            {
                if (frame.GetDefaultFrameInfo().RidgeSettings.IsTopCornerRidges())
                {
                    
                    return new LengthenSegmentCurveToApplyMitterCalculatorMultiPlatesWithPerpenicular(isBottom, useDlr,
                        plateSubNumberDForDlr, angleWithGround, topNodeSearch, pitchForDlrCalculation, isVertical, plateSideWidth);
                }
                else
                {
                    return new LengthenSegmentCurveToApplyMitterCalculatorMultiPlatesWithPerpenicularShortPlates(isBottom, useDlr,
                        plateSubNumberDForDlr, angleWithGround, topNodeSearch, pitchForDlrCalculation, isVertical, plateSideWidth, plateSubNumber);
                }
            }

            // Used for a single-plate side or a missing frame; no perpendicular handling applies.
            return new LengthenSegmentCurveToApplyMitterCalculator(useDlr, plateSubNumberDForDlr,
                angleWithGround, topNodeSearch, pitchForDlrCalculation, isVertical);
        }
    }
}

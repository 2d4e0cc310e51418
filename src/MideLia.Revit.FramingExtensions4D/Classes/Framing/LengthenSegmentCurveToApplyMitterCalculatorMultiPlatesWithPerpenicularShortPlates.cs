/*
 * Adjusts mitre lengthening for stacked plates at nodes that carry perpendicular information. It
 * starts from the inherited multi-plate result and leaves it unchanged unless the end node has
 * PerpendicularInfo. At such nodes the offset becomes half the plate side width, widened by the
 * plate sub-number, with the sign set by top versus bottom position and by the node's
 * unshortened-segment flag. When the geometry is not a 45°-derived vertical case or a colinear
 * horizontal case, a plain calculator built from the same DLR inputs supplies the ordinary DLR
 * offset instead.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Utilities;
using System;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    public class LengthenSegmentCurveToApplyMitterCalculatorMultiPlatesWithPerpenicularShortPlates : LengthenSegmentCurveToApplyMitterCalculatorMultiPlatesWithPerpenicular
    {
        private readonly int _plateSubNumber;
        private readonly LengthenSegmentCurveToApplyMitterCalculator _standartMitterCalculator;

        public LengthenSegmentCurveToApplyMitterCalculatorMultiPlatesWithPerpenicularShortPlates(bool isBottom, bool useDlr,double plateSubNumberDForDlr, double angleWithGround, 
            Func<string, ProfileNode> topNodeSearch, double pitchForDlrCalculation, bool isVertical, double plateSideWidth, int plateSubNumber):
            base(isBottom, useDlr, plateSubNumberDForDlr, angleWithGround, topNodeSearch, pitchForDlrCalculation, isVertical, plateSideWidth)
        {
            // Built from the same DLR settings as the base, so fallbacks give the standard
            // single-calculator offset rather than the inherited multi-plate one.
            _standartMitterCalculator =
                new LengthenSegmentCurveToApplyMitterCalculator(useDlr, plateSubNumberDForDlr, angleWithGround, topNodeSearch, pitchForDlrCalculation,
                    isVertical);
            _plateSubNumber = plateSubNumber;
        }

        public override double GetRightDlrOffset(ProfileSegment segment)
        {
            var result = base.GetRightDlrOffset(segment);

            var rightCurologyNode = segment.GetRightNode(_topNodeSearch);
            if (rightCurologyNode != null && IsPerpendicularNode(rightCurologyNode))
            {
                if (IsPerpendicularNodeAndCurrentSegmentIsVertical(rightCurologyNode, false))
                {
                    // Worked example: PlateSideWidth 90 on a bottom plate gives -45. With
                    // _plateSubNumber 2 it becomes -45 + 2·2·(-45) = -225. A top plate gives +225
                    // instead. The sign flips again if the node's flag is set.
                    result = -PlateSideWidth / 2;
                    if(!IsBottom)
                    {
                        result = -result;
                    }
                    result += _plateSubNumber * 2 * result;

                    if (IsVerticalAndGoesDown(rightCurologyNode, false))
                    {
                        result = -result;
                    }

                    // Only half pitches derived from 45° keep the width-based offset; any other
                    // angle overwrites it with the standard DLR result.
                    if (!rightCurologyNode.HalfPitchForVertical.IsAngle45Derivative())
                    {
                        result = _standartMitterCalculator.GetRightDlrOffset(segment);
                    }
                }

                // Horizontal case: a colinear segment pitch uses the same width-based formula, and
                // any other pitch falls back to the standard DLR offset.
                if (IsPerpendicularNodeAndCurrentSegmentIsHorizontal(rightCurologyNode, false))
                {
                    if (ProfileSegment.CurrentPitchIsColinear(segment.Pitch)) 
                    {
                        result = -PlateSideWidth / 2;
                        if (!IsBottom)
                        {
                            result = -result;
                        }
                        result += _plateSubNumber * 2 * result;
                        if (IsVerticalAndGoesDown(rightCurologyNode, true))
                        {
                            result = -result;
                        }   
                    }
                    else
                    {
                        result = _standartMitterCalculator.GetRightDlrOffset(segment);
                    }
                }
            }

            return result;
        }

        public override double GetLeftDlrOffset(ProfileSegment segment)
        {
            var result = base.GetLeftDlrOffset(segment);

            var leftCurologyNode = segment.GetLeftNode(_topNodeSearch);
            if (leftCurologyNode != null && IsPerpendicularNode(leftCurologyNode))
            {
                if (IsPerpendicularNodeAndCurrentSegmentIsVertical(leftCurologyNode, true))
                {
                    // Same width formula as the right side; e.g. a top plate of width 60 with
                    // _plateSubNumber 1 gives 30 + 1·2·30 = 90 before any sign flip.
                    result = -PlateSideWidth / 2;
                    if (!IsBottom)
                    {
                        result = -result;
                    }
                    result += _plateSubNumber * 2 * result;

                    if (IsVerticalAndGoesDown(leftCurologyNode, true))
                    {
                        result = -result;
                    }

                    if (!leftCurologyNode.HalfPitchForVertical.IsAngle45Derivative())
                    {
                        result = _standartMitterCalculator.GetLeftDlrOffset(segment);
                    }
                }

                if (IsPerpendicularNodeAndCurrentSegmentIsHorizontal(leftCurologyNode, true))
                {
                    if (ProfileSegment.CurrentPitchIsColinear(segment.Pitch))
                    {
                        result = -PlateSideWidth / 2;
                        if (!IsBottom)
                        {
                            result = -result;
                        }
                        result += _plateSubNumber * 2 * result;
                        if (IsVerticalAndGoesDown(leftCurologyNode, false))
                        {
                            result = -result;
                        }
                    }
                    else
                    {
                        result = _standartMitterCalculator.GetLeftDlrOffset(segment);
                    }
                }
            }

            return result;
        }

      

        /// <summary>
        /// For a segment's left node the current segment lies on the node's right, so
        /// RightSegmentIsPerpendicular is checked. For a right node LeftSegmentIsPerpendicular is
        /// checked. A null node or missing PerpendicularInfo gives false.
        /// </summary>
        protected bool IsPerpendicularNodeAndCurrentSegmentIsVertical(ProfileNode profileNode,bool leftNode)
        {
            var result = profileNode?.PerpendicularInfo != null;
            if (result)
            {
                if (leftNode && profileNode.PerpendicularInfo.RightSegmentIsPerpendicular)
                {
                    return true;
                }

                if (!leftNode && profileNode.PerpendicularInfo.LeftSegmentIsPerpendicular)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// After the vertical check passes, returns the node's LeftSegmentMustRemainUnshorthened
        /// flag; callers negate the offset when it is true.
        /// </summary>
        protected bool IsVerticalAndGoesDown(ProfileNode profileNode, bool leftNode)
        {

            if (IsPerpendicularNodeAndCurrentSegmentIsVertical(profileNode, leftNode))
            {
                if (leftNode && profileNode.PerpendicularInfo.RightSegmentIsPerpendicular)
                {
                    return profileNode.PerpendicularInfo.LeftSegmentMustRemainUnshorthened;
                }

                if (!leftNode && profileNode.PerpendicularInfo.LeftSegmentIsPerpendicular)
                {
                    return profileNode.PerpendicularInfo.LeftSegmentMustRemainUnshorthened;
                }
            }

            return false;
        }

        protected bool IsPerpendicularNode(ProfileNode profileNode)
        {
            return profileNode?.PerpendicularInfo != null;
        }
    }
}

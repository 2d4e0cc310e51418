/*
 * Lengthens plate segments for miters when a frame side carries more than one plate layer and some
 * profile nodes carry perpendicular information. At a perpendicular node the calculator swaps the
 * base DLR offset for half the plate side width divided by the absolute cosine of the segment
 * slope, signed by end and by top or bottom. A factory chooses between a fixer that zeroes segment
 * flanges at such nodes and a fixer that does nothing.
 */
using System;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Utilities;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Its applicability rule for perpendicular nodes replaces the base rule outright, rather than
    /// combining with it.
    /// </summary>
    public class LengthenSegmentCurveToApplyMitterCalculatorMultiPlatesWithPerpenicular : LengthenSegmentCurveToApplyMitterCalculator
    {
        /// <summary>
        /// Full width of the plate side; half of it is the offset used at perpendicular nodes.
        /// </summary>
        protected readonly double PlateSideWidth;

        /// <summary>
        /// Picks the sign of the perpendicular offset: bottom keeps the side's own sign and top
        /// flips it.
        /// </summary>
        protected bool IsBottom;

        public LengthenSegmentCurveToApplyMitterCalculatorMultiPlatesWithPerpenicular(bool isBottom, bool useDlr,
            double plateSubNumberDForDlr, double angleWithGround,
            Func<string, ProfileNode> topNodeSearch, double pitchForDlrCalculation, bool isVertical, double plateSideWidth)
            : base(
                useDlr,
                plateSubNumberDForDlr, angleWithGround, topNodeSearch, pitchForDlrCalculation, isVertical)

        {
            IsBottom = isBottom;
            PlateSideWidth = plateSideWidth;
        }

        /// <summary>
        /// Starts from the base DLR offset and replaces it when the right node's left segment is
        /// not perpendicular. Example: width 0.3 and a SlopeP1 cosine of 0.8 give −0.15/0.8 =
        /// −0.1875 for a bottom plate and +0.1875 for a top plate. If the offset does not apply,
        /// the result is 0.
        /// </summary>
        public override double GetRightDlrOffset(ProfileSegment segment)
        {
            ProfileNode profileNode = segment.GetRightNode(_topNodeSearch);

            if (IsDlrOffsetAppliable(profileNode, false))
            {
                double dlrOffset = GetDlrOffset(profileNode);

                if (IsPerpendicularNodeAndCurrentSegmentIsHorizontal(profileNode, false))
                {
                    dlrOffset = -(PlateSideWidth / 2)
                                / Math.Abs(DoubleUtilities.SafeCos((segment
                                    .SlopeP1)));
                    if (!IsBottom)
                    {
                        dlrOffset = -dlrOffset;
                    }
                }

                return dlrOffset;
            }

            return 0;
        }

        /// <summary>
        /// Mirror of the right end, using SlopeP0 and a positive base sign, so the same example
        /// yields +0.1875 at the bottom and −0.1875 at the top.
        /// </summary>
        public override double GetLeftDlrOffset(ProfileSegment segment)
        {
            ProfileNode profileNode = segment.GetLeftNode(_topNodeSearch);

            if (IsDlrOffsetAppliable(profileNode, true))
            {
                double dlrOffset = GetDlrOffset(profileNode);

                if (IsPerpendicularNodeAndCurrentSegmentIsHorizontal(profileNode, true))
                {
                    dlrOffset = (PlateSideWidth / 2)
                                / Math.Abs(DoubleUtilities.SafeCos((segment
                                    .SlopeP0)));
                    if (!IsBottom)
                    {
                        dlrOffset = -dlrOffset;
                    }
                }

                return dlrOffset;
            }

            return 0;
        }

        /// <summary>
        /// A node without PerpendicularInfo is never a match. A left node matches when its right
        /// segment is not perpendicular, and a right node matches when its left segment is not
        /// perpendicular.
        /// </summary>
        protected bool IsPerpendicularNodeAndCurrentSegmentIsHorizontal(ProfileNode profileNode, bool leftNode)
        {
            bool isPerpendicularNodeAndCurrentSegmentIsHorizontal = profileNode
                .PerpendicularInfo != null;
            if (isPerpendicularNodeAndCurrentSegmentIsHorizontal)
            {
                if (leftNode && !profileNode.PerpendicularInfo.RightSegmentIsPerpendicular)
                {
                    return true;
                }

                if (!leftNode && !profileNode.PerpendicularInfo.LeftSegmentIsPerpendicular)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null node or one without PerpendicularInfo keeps the base result. Otherwise a right
        /// node applies when LeftSegmentMustRemainUnshorthened is false, and a left node applies
        /// when it is true.
        /// </summary>
        protected override bool IsDlrOffsetAppliable(ProfileNode node, bool leftNode)
        {
            bool isDlrOffsetAppliable = base.IsDlrOffsetAppliable(node, leftNode);
            if (node?.PerpendicularInfo != null)
            {
                if (!leftNode)
                {
                    isDlrOffsetAppliable = !node.PerpendicularInfo.LeftSegmentMustRemainUnshorthened;
                }
                else
                {
                    isDlrOffsetAppliable = node.PerpendicularInfo.LeftSegmentMustRemainUnshorthened;
                }
            }

            return isDlrOffsetAppliable;
        }
    }

    /// <summary>
    /// Returns the flange fixer only when a frame is given and the requested side has more than one
    /// plate; in every other case it returns the no-op fixer.
    /// </summary>
    public class MultiPlatesWithPerpenicularParametersFixerFacotry
    {
        public static IMultiPlatesWithPerpenicularParametersFixer Create(DataClasses.TotalFrame frame, bool isTop)
        {
            if (isTop && frame != null &&
                Update.TopBottomPlates.CreateUpdate.Common.PlateFrameExtensionUtils.GetTopPlateCount(frame) > 1)
            {
                return new MultiPlatesWithPerpenicularParametersFixer();
            }

            if (!isTop && frame != null &&
                Update.TopBottomPlates.CreateUpdate.Common.PlateFrameExtensionUtils.GetBottomPlateCount(frame) > 1)
            {
                return new MultiPlatesWithPerpenicularParametersFixer();
            }

            return new EmptyMultiPlatesWithPerpenicularParametersFixer();
        }
    }

    /// <summary>
    /// Leaves all segments and nodes unchanged.
    /// </summary>
    public class EmptyMultiPlatesWithPerpenicularParametersFixer : IMultiPlatesWithPerpenicularParametersFixer
    {
        public void FixParameters<T, R>(System.Collections.Generic.List<T> leftSegments,
            System.Collections.Generic.List<T> rightSegments, System.Collections.Generic.List<R> nodes)
            where T : ProfileSegment where R : ProfileNode
        {
        }
    }

    /// <summary>
    /// At qualifying end nodes it sets the flange to zero and the flange type to External, for both
    /// the left and right segment lists.
    /// </summary>
    public class MultiPlatesWithPerpenicularParametersFixer : IMultiPlatesWithPerpenicularParametersFixer
    {
        public void FixParameters<T, R>(System.Collections.Generic.List<T> leftSegments,
            System.Collections.Generic.List<T> rightSegments, System.Collections.Generic.List<R> nodes)
            where T : ProfileSegment where R : ProfileNode
        {
            // Any exception is swallowed, and segments already changed before it keep their
            // changes.
            try
            {
                foreach (T segment in leftSegments)
                {
                    // Nodes are matched by UID; List.Find returns null when none matches, and
                    // IsEndPointAsInProfile then returns false.
                    ProfileNode rightNode = segment.GetRightNode(x => nodes.Find(n => n.UID == x));
                    ProfileNode leftNode = segment.GetLeftNode(x => nodes.Find(n => n.UID == x));

                    if (IsEndPointAsInProfile(leftNode, true))
                    {
                        segment.StartFlange = 0;
                        segment.StartFlangeType = DataClasses.StartFlangeType.External;
                    }

                    if (IsEndPointAsInProfile(rightNode, false))
                    {
                        segment.EndFlange = 0;
                        segment.EndFlangeType = DataClasses.StartFlangeType.External;
                    }
                }

                foreach (T segment in rightSegments)
                {
                    ProfileNode rightNode = segment.GetRightNode(x => nodes.Find(n => n.UID == x));
                    ProfileNode leftNode = segment.GetLeftNode(x => nodes.Find(n => n.UID == x));

                    if (IsEndPointAsInProfile(leftNode, true))
                    {
                        segment.StartFlange = 0;
                        segment.StartFlangeType = DataClasses.StartFlangeType.External;
                    }

                    if (IsEndPointAsInProfile(rightNode, false))
                    {
                        segment.EndFlange = 0;
                        segment.EndFlangeType = DataClasses.StartFlangeType.External;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// For the same node side this is the opposite of the calculator's applicability rule. A
        /// left node qualifies when its left segment need not stay unshortened, and a right node
        /// qualifies when it must. A null node, or one without PerpendicularInfo, never qualifies.
        /// </summary>
        private bool IsEndPointAsInProfile(ProfileNode node, bool leftNode)
        {
            if (node?.PerpendicularInfo != null)
            {
                if (leftNode)
                {
                    return !node.PerpendicularInfo.LeftSegmentMustRemainUnshorthened;
                }

                return node.PerpendicularInfo.LeftSegmentMustRemainUnshorthened;
            }

            return false;
        }
    }
}

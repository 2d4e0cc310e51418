/*
 * Computes how far a profile segment's curve is lengthened at one end to apply a mitre, from the
 * DLR value of the node at that end. Each side finds its node through the segment and the injected
 * top-node search. It checks that the offset applies, meaning a node exists and DLR use is
 * enabled, and returns 0 otherwise. Subclasses override the side methods and the applicability
 * check, and reuse GetDlrOffset for the arithmetic.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Utilities;
using System;
using static System.Math;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    public class LengthenSegmentCurveToApplyMitterCalculator : ILengthenCurveToApplyMitterCalculator
    {
        private readonly bool _useDlr;
        private readonly double _plateSubNumberDForDlr;
        private readonly double _angleWithGround;
        /// <summary>
        /// Lookup passed to the segment to resolve its end nodes by a string key; protected so
        /// subclasses can resolve the same nodes.
        /// </summary>
        protected readonly Func<string, ProfileNode> _topNodeSearch;

        private readonly double _pitchForDlrCalculation;
        private readonly bool _isVertical;

        public LengthenSegmentCurveToApplyMitterCalculator(bool useDlr,
            double plateSubNumberDForDlr, double angleWithGround,
            Func<string, ProfileNode> topNodeSearch, double pitchForDlrCalculation, bool isVertical)
        {
            _useDlr = useDlr;
            _plateSubNumberDForDlr = plateSubNumberDForDlr;
            _angleWithGround = angleWithGround;
            _topNodeSearch = topNodeSearch;
            _pitchForDlrCalculation = pitchForDlrCalculation;
            _isVertical = isVertical;
        }

        public virtual double GetRightDlrOffset(ProfileSegment segment)
        {
            var rightCurologyNode = segment.GetRightNode(_topNodeSearch);
            if (IsDlrOffsetAppliable(rightCurologyNode, false))
            {
                return GetDlrOffset(rightCurologyNode);
            }
            return 0;
        }

        public virtual double GetLeftDlrOffset(ProfileSegment segment)
        {
            var leftCurologyNode = segment.GetLeftNode( _topNodeSearch);
            if (IsDlrOffsetAppliable(leftCurologyNode, true))
            {
                return GetDlrOffset(leftCurologyNode);
            }
            return 0;
        }

        /// <summary>
        /// Base rule ignores the side flag; overrides receive it to decide per end.
        /// </summary>
        protected virtual bool IsDlrOffsetAppliable(ProfileNode node, bool leftNode)
        {
            return node != null && _useDlr;
        }

        /// <summary>
        /// Divides the node's DLR by SafeCos of the pitch and of the ground angle. For vertical
        /// segments it multiplies by the absolute tangent of the node's half pitch. It then scales
        /// by (1 + 2 × plateSubNumberD). For example, if the divisions leave 10 and plateSubNumberD
        /// is 1, the offset is 10 + 1·2·10 = 30.
        /// </summary>
        protected double GetDlrOffset(ProfileNode profileNode)
        {
            if(profileNode != null)
            {
                var dlr = profileNode.DLR;
                var result = dlr / _pitchForDlrCalculation.SafeCos();
                result /= _angleWithGround.SafeCos();
                if (_isVertical)
                {
                    result *= Abs(Tan(profileNode.HalfPitchForVertical));
                }
                var result2 = result + _plateSubNumberDForDlr * 2 * result;
                return result2;
            }
            return 0;
        }
    }
}

using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    /// <summary>
    /// What belongs to the frame module (FM) of a frame end: the end's join block reaches from the
    /// end line inward by its side stud offsets.
    /// </summary>
    public static class FrameEndsFMModuleWriter
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// True when every nogging of the manager lies inside the block of the frame's left or
        /// right end, so it is marked with that end's module instead of as noggings of its own.
        /// </summary>
        public static bool NoggingManagerShouldBeInModuleWithFrameSide(NoggingsManager nm, TotalFrame frame)
        {
            var segments = nm?.GetAllSegments().Where(x => x?.ProfileCurve != null).ToList();
            if (segments == null || !segments.Any())
            {
                return false;
            }
            XYZ leftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            return new[] { frame.GetLeftEndFrameSegment(), frame.GetRightEndFrameSegment() }
                .Where(end => end?.ProfileCurve != null)
                .Any(end => segments.All(s => IsInsideEndBlock(end, leftToRight, s.ProfileCurve.GetStartPoint())
                                             && IsInsideEndBlock(end, leftToRight, s.ProfileCurve.GetEndPoint())));
        }

        /// <summary>
        /// The point lies between the end line and the end's side stud offsets measured inward
        /// (to the right of a left end, to the left of a right end).
        /// </summary>
        private static bool IsInsideEndBlock(EndFrameSegment end, XYZ leftToRight, XYZ point)
        {
            XYZ inward = end.Side == FrameSide.Right ? leftToRight.Negate() : leftToRight;
            double depth = (point - end.ProfileCurve.GetStartPoint()).DotProduct(inward);
            double width = end.GetSideStudOffset() + end.GetSideStudOffsetSecond();
            return depth >= -Tolerance && depth <= width + Tolerance;
        }
    }
}

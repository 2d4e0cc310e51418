using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend
{
    /// <summary>
    /// Extends a side cut-out opening to the frame's end: when the strip of frame left between a
    /// side of the opening and the frame's edge is too narrow to hold a stud, the opening's offset
    /// on that side is widened so the opening reaches the edge.
    /// </summary>
    public class ExtendSideCutOutOpeningToFrameEndService
    {
        private const double Tolerance = 1e-6;

        private readonly WallFramingManager _frameManager;

        public ExtendSideCutOutOpeningToFrameEndService(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public void ExtendIfNeeded(FrameOpening fOpening)
        {
            var fv = _frameManager.Frame.CommonWallFrameInfo.FrameV;
            var offsets = fOpening.OpeningInfo.OffsetInfo;
            var left = fOpening.OpeningInfo.GetLeftLine(fv);
            var right = fOpening.OpeningInfo.GetRightLine(fv);
            if (offsets == null || left == null || right == null)
            {
                return;
            }

            var intersector = new ProfileIntersectionProvider(_frameManager.FrameHostProfile.Profile, _frameManager.DatumPlane);
            double minimal = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.VerticalStud);

            double leftGap = GetGapToFrameEnd(intersector, left.Evaluate(0.5, true) - fv.LeftToRight * offsets.LeftOffset, fv.LeftToRight.Negate());
            if (leftGap > Tolerance && leftGap < minimal)
            {
                offsets.LeftOffset += leftGap;
            }

            double rightGap = GetGapToFrameEnd(intersector, right.Evaluate(0.5, true) + fv.LeftToRight * offsets.RightOffset, fv.LeftToRight);
            if (rightGap > Tolerance && rightGap < minimal)
            {
                offsets.RightOffset += rightGap;
            }
        }

        /// <summary>
        /// Distance from the point to the frame's edge along the direction; 0 when the edge is not
        /// met.
        /// </summary>
        private double GetGapToFrameEnd(IProfileIntersectionProvider intersector, XYZ point, XYZ direction)
        {
            intersector.ProvideIntersection(_frameManager.FrameHost.Document, point, direction, out XYZ _, out XYZ edge);
            return edge == null ? 0 : (edge - point).DotProduct(direction);
        }
    }
}

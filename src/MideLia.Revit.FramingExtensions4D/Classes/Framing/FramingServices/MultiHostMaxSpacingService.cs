using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Spreads the studs of a frame evenly at the largest spacing its settings allow: the width
    /// between the frame ends is divided into the fewest equal spacings that are not larger than
    /// the frame's stud spacing, the first and last gaps become whole spacings, and the frame is
    /// updated (in the transaction of the command, like the other frame edits).
    /// </summary>
    public class MultiHostMaxSpacingService
    {
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;

        public MultiHostMaxSpacingService(Document doc, TotalFrame frame, FramingHost frameHost)
        {
            _frame = frame;
            _frameHost = frameHost;
        }

        /// <summary>
        /// Cancelled when the frame has no ends or spacing, or when the update is cancelled.
        /// </summary>
        public Result CalulateMaxSpacing()
        {
            EndFrameSegment left = _frame.GetLeftEndFrameSegment();
            EndFrameSegment right = _frame.GetRightEndFrameSegment();
            CommonFrameInfo info = _frame.CommonWallFrameInfo;
            if (left?.ProfileCurve == null || right?.ProfileCurve == null || info.SPLM <= Tolerance)
            {
                return Result.Cancelled;
            }
            double width = Math.Abs((right.ProfileCurve.GetStartPoint() - left.ProfileCurve.GetStartPoint()).DotProduct(info.FrameV.LeftToRight));
            int count = (int)Math.Ceiling(width / info.SPLM - Tolerance);
            if (count < 1)
            {
                return Result.Cancelled;
            }
            double spacing = width / count;
            info.SPLM = spacing;
            // The update takes the stud spacing from the frame's defaults (TotalFrame.SetDefault).
            _frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo.SPLM = spacing;
            info.DGL1 = spacing;
            info.DGR1 = spacing;
            bool cancelled = FramingUpdater.GetUpdaterForFrame(_frameHost, _frame).UpdateFrame(_frame, true);
            return cancelled ? Result.Cancelled : Result.Succeeded;
        }
    }
}

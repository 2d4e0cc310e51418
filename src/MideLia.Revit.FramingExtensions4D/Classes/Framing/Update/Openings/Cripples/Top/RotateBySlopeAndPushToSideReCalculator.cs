using System;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// Recalculates the ends of a stud that was pushed across the frame (along its normal): where
    /// the plate it meets is rotated by the frame host's slope, the plate's face rises or falls
    /// across the frame, so the end moves up or down by the push times the slope's tangent.
    /// </summary>
    public class RotateBySlopeAndPushToSideReCalculator
    {
        private readonly WallFramingManager _frameManager;

        public RotateBySlopeAndPushToSideReCalculator(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public Line ReCalculate(Line insertLine, XYZ yTranslation, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment)
        {
            var frame = _frameManager.Frame;
            var fv = frame.CommonWallFrameInfo.FrameV;
            if (insertLine == null || yTranslation == null || yTranslation.IsZeroLength())
            {
                return insertLine;
            }

            double shift = yTranslation.DotProduct(fv.Normal) * Math.Tan(frame.CommonWallFrameInfo.FrameHostSlope);
            XYZ start = insertLine.GetEndPoint(0);
            XYZ end = insertLine.GetEndPoint(1);
            if (joinsToBottomSegment != null && frame.IsBottomRotateBySlope(joinsToBottomSegment))
            {
                start = start + fv.BottomToTop * shift;
            }

            if (joinsToTopSegment != null && frame.IsTopRotateBySlope(joinsToTopSegment))
            {
                end = end + fv.BottomToTop * shift;
            }

            return LineUtils.NewLineBound(start, end);
        }
    }
}

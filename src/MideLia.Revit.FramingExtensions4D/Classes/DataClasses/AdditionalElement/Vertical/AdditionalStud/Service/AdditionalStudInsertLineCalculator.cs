using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service
{
    public static class AdditionalStudInsertLineCalculator
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The ends of the bottom of the host profile, where additional verticals are measured
        /// from: startPoint the leftmost and endPoint the rightmost of the lowest profile points
        /// (left to right and bottom to top as the frame plane runs).
        /// </summary>
        public static void GetStartPointForAdditionalVertical(WallFramingManager frameManager, out XYZ startPoint, out XYZ endPoint)
        {
            XYZ leftToRight = frameManager.DatumPlane.LeftToRight;
            XYZ bottomToTop = frameManager.DatumPlane.BottomToTop;
            var points = new List<XYZ>();
            foreach (Curve curve in frameManager.FrameHostProfile.Profile)
            {
                points.Add(curve.GetEndPoint(0));
                points.Add(curve.GetEndPoint(1));
            }
            double lowest = points.Min(x => x.DotProduct(bottomToTop));
            List<XYZ> bottomPoints = points.Where(x => x.DotProduct(bottomToTop) < lowest + Tolerance)
                .OrderBy(x => x.DotProduct(leftToRight)).ToList();
            startPoint = bottomPoints.First();
            endPoint = bottomPoints.Last();
        }
    }
}

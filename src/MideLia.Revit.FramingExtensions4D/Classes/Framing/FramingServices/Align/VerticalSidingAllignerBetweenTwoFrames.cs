using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Align
{
    /// <summary>
    /// Lines up the vertical siding of one frame with a siding board of another, parallel frame:
    /// the layout of the frame to align is shifted along the frame by the distance between the two
    /// picked boards, which moves the first gap (a whole number of spacings less, as the boards
    /// repeat at the spacing).
    /// </summary>
    public class VerticalSidingAllignerBetweenTwoFrames
    {
        private const double Tolerance = 1e-6;

        private readonly FamilyInstance _allignToSiding;
        private readonly TotalFrame _allignToFrame;
        private readonly FamilyInstance _sidingToAllign;
        private readonly TotalFrame _frameToAllign;

        public VerticalSidingAllignerBetweenTwoFrames(FamilyInstance allignToSiding, TotalFrame allignToFrame,
            FamilyInstance sidingToAllign, TotalFrame frameToAllign)
        {
            _allignToSiding = allignToSiding;
            _allignToFrame = allignToFrame;
            _sidingToAllign = sidingToAllign;
            _frameToAllign = frameToAllign;
        }

        /// <summary>
        /// True when the layout of the frame to align was changed (it then needs updating); false
        /// when a board has no line or the boards already line up.
        /// </summary>
        public bool Allign()
        {
            Curve reference = (_allignToSiding?.Location as LocationCurve)?.Curve;
            Curve moved = (_sidingToAllign?.Location as LocationCurve)?.Curve;
            if (reference == null || moved == null || _allignToFrame == null || _frameToAllign == null)
            {
                return false;
            }
            CommonFrameInfo info = _frameToAllign.CommonWallFrameInfo;
            double delta = (reference.GetEndPoint(0) - moved.GetEndPoint(0)).DotProduct(info.FrameV.LeftToRight);
            if (System.Math.Abs(delta) < Tolerance)
            {
                return false;
            }
            double firstGap = info.DGL1 + delta;
            if (info.SPLM > Tolerance)
            {
                firstGap %= info.SPLM;
                if (firstGap <= Tolerance)
                {
                    firstGap += info.SPLM;
                }
            }
            if (firstGap <= Tolerance)
            {
                return false;
            }
            info.DGL1 = firstGap;
            return true;
        }
    }
}

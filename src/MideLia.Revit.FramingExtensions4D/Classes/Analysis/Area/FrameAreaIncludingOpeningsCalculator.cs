/*
 * Computes a frame's area inside its outer profile, with openings not subtracted.
 * FrameOuterProfileWithoutOpenings supplies the outline curves for the host and frame.
 * PolygonAreaCalculator turns those curves into an area and returns 0 if that fails.
 */
using MideLia.Geometry.AreaCalculator;
using MideLia.Revit.FramingExtensions4D.Classes.Assembly.Services.AssemblyDimensions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class FrameAreaIncludingOpeningsCalculator : ICalculator
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;

        public FrameAreaIncludingOpeningsCalculator(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        public double Calculate()
        {
            var profileWithoutOpenings = new FrameOuterProfileWithoutOpenings(_frameHost, _frame);
            var polygonAreaCalculator = new PolygonAreaCalculator(profileWithoutOpenings.GetProfile());
            return polygonAreaCalculator.Calculate();
        }
    }
}

/*
 * Computes a frame's net area by subtracting the summed opening area from its outline area. Both
 * figures come from separate calculators built on the same host and frame.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class FrameAreaExcludingOpeningsCalculator : ICalculator
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;

        public FrameAreaExcludingOpeningsCalculator(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        public double Calculate()
        {
            var areaIncludingOpeningsCalculator = new FrameAreaIncludingOpeningsCalculator(_frameHost, _frame);
            var areaIncludingOpenings = areaIncludingOpeningsCalculator.Calculate();
            var openingsAreaCalculator = new FrameOpeningsAreaCalculator(_frameHost, _frame);
            var openingsArea = openingsAreaCalculator.Calculate();
            double area = areaIncludingOpenings - openingsArea;
            // Example: an outline of 12.0 and openings of 3.5 give 8.5. Openings totalling 13.0
            // would give -1.0, which is returned as 0.
            if(area < 0)
            {
                area = 0;
            }
            return area;
        }
    }
}

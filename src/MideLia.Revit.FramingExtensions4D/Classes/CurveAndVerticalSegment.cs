using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// A vertical member of the frame outline with the curve it is taken along (on the frame
    /// plane).
    /// </summary>
    public class CurveAndVerticalSegment
    {
        public CurveAndVerticalSegment()
        {
        }

        public CurveAndVerticalSegment(Curve curve, VerticalFrameSegment segment)
        {
            Curve = curve;
            Segment = segment;
        }

        public Curve Curve { get; set; }

        public VerticalFrameSegment Segment { get; set; }
    }
}

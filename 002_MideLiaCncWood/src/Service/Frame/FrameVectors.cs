using Autodesk.Revit.DB;

namespace MideLia.CncWood.Service.Frame
{
    /// <summary>
    /// The directions of a framed host as seen from its outside face: along the host from left to
    /// right and up the host from bottom to top, both of unit length.
    /// </summary>
    public class FrameVectors
    {
        public FrameVectors(XYZ leftToRight, XYZ bottomToTop)
        {
            LeftToRight = leftToRight.Normalize();
            BottomToTop = bottomToTop.Normalize();
        }

        public XYZ LeftToRight { get; }

        public XYZ BottomToTop { get; }
    }
}

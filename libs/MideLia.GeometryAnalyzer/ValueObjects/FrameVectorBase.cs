using Autodesk.Revit.DB;

namespace MideLia.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The three directions of a frame: along it from left to right, across it from bottom to
    /// top, and its normal (out of the frame plane). Unit vectors, square to each other.
    /// </summary>
    public class FrameVectorBase
    {
        public FrameVectorBase()
        {
        }

        public FrameVectorBase(XYZ leftToRight, XYZ bottomToTop, XYZ normal)
        {
            LeftToRight = leftToRight;
            BottomToTop = bottomToTop;
            Normal = normal;
        }

        public XYZ LeftToRight { get; set; }

        public XYZ BottomToTop { get; set; }

        public XYZ Normal { get; set; }

        /// <summary>The rotation taking the model axes X, Y, Z to LeftToRight, BottomToTop, Normal.</summary>
        public Transform GetFrameTransform(XYZ origin)
        {
            var transform = Transform.Identity;
            transform.Origin = origin ?? XYZ.Zero;
            transform.BasisX = LeftToRight;
            transform.BasisY = BottomToTop;
            transform.BasisZ = Normal;
            return transform;
        }
    }
}

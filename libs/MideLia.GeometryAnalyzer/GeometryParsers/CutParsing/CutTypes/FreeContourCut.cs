using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A free contour cut through a panel: the contour, the right side plane and the depth.</summary>
    public class FreeContourCut : CutBase
    {
        public FreeContourCut() : base(CutType.FreeContourCut)
        {
        }

        public FreeContourCut(CutType type) : base(type)
        {
        }

        public ProfileContour ProfileContour { get; set; }

        public Plane RightSidePlane { get; set; }

        public double CutDepth { get; set; }
    }
}

using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A round arch cut along the member: its length and depth (rise).</summary>
    public class ArcCut : CutBase
    {
        public ArcCut() : base(CutType.ArcCut)
        {
        }

        public ArcCut(CutType type) : base(type)
        {
        }

        public double CutLenght { get; set; }

        public double CutDepth { get; set; }
    }
}

using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A rectangular hole or slot through the member: offsets, size and angle.</summary>
    public class RectHoleCut : CutBase
    {
        public RectHoleCut() : base(CutType.RectHole)
        {
        }

        public RectHoleCut(CutType type) : base(type)
        {
        }

        public double DistanceFromReferenceSide { get; set; }

        public double CutLenght { get; set; }

        public double CutWidth { get; set; }

        public double CutDepth { get; set; }

        public double Angle { get; set; }
    }
}

using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A longitudinal rip along the member: its distance from the reference side, depth and angle.</summary>
    public class RipCut : CutBase
    {
        public RipCut() : base(CutType.RipCut)
        {
        }

        public RipCut(CutType type) : base(type)
        {
        }

        public double DistanceFromReferenceSide { get; set; }

        public double Depth { get; set; }

        public double Angle { get; set; }
    }
}

using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A simple birdsmouth: the depth of the connection edge, the two inclinations and the width.</summary>
    public class BirdMouthSimple : CutBase
    {
        public BirdMouthSimple() : base(CutType.BirdsMouthSimple)
        {
        }

        public BirdMouthSimple(CutType type) : base(type)
        {
        }

        public double DepthOfConnectionEdgeToCutPositionSide { get; set; }

        public double Inclination1 { get; set; }

        public double Inclination2 { get; set; }

        public double CutWidth { get; set; }
    }
}

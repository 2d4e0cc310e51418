using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A saw cut made by the machine: its angle and bevel, depth, the side of the member its
    /// face lies on, and the cut it is combined with when two saw cuts form a ridge or valley.
    /// </summary>
    public class MachineOperation : CutBase
    {
        public MachineOperation() : base(CutType.SawCut)
        {
        }

        public MachineOperation(CutType type) : base(type)
        {
        }

        public double Angle { get; set; }

        public double Bevel { get; set; }

        public double CutDepth { get; set; }

        /// <summary>Depth of the V when two cuts meet.</summary>
        public double DepthV { get; set; }

        public PositionSide CutFaceSide { get; set; }

        /// <summary>The partner cut of a ridge/valley pair, or null.</summary>
        public MachineOperation CombinedCut { get; set; }
    }
}

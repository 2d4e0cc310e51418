using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A drilled hole: its offset across the face, diameter and depth.</summary>
    public class DrillCut : CutBase
    {
        public DrillCut() : base(CutType.LogMachineDrilling)
        {
        }

        public DrillCut(CutType type) : base(type)
        {
        }

        public double CrossMeas1 { get; set; }

        public double Diameter { get; set; }

        public double Depth { get; set; }
    }
}

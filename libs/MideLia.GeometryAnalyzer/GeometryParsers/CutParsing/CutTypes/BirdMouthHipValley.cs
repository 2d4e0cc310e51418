using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A hip or valley rafter birdsmouth: centre offset, side angles, bevel, ridge height and purlin widths.</summary>
    public class BirdMouthHipValley : CutBase
    {
        public BirdMouthHipValley() : base(CutType.ValleyBirdsmouth)
        {
        }

        public BirdMouthHipValley(CutType type) : base(type)
        {
        }

        public double CutCenterDistanceFromRightSide { get; set; }

        public double AngleLeft { get; set; }

        public double AngleRight { get; set; }

        public double Bevel { get; set; }

        public double RidgeHeight { get; set; }

        public double PurlinLeft { get; set; }

        public double PurlinRight { get; set; }

        public bool OneSided { get; set; }
    }
}

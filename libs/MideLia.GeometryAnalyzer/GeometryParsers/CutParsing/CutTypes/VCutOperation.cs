using System.Collections.Generic;
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A double (V) cut: centre offset, the two cut faces and their angles.</summary>
    public class VCutOperation : CutBase
    {
        public VCutOperation() : base(CutType.DoubleCut)
        {
        }

        public VCutOperation(CutType type) : base(type)
        {
        }

        public double CutCenterDistanceFromRightSide { get; set; }

        public CutPosition ReferenceSide1 { get; set; }

        public VectorDirection Orientation { get; set; }

        public double Angle1 { get; set; }

        public double Angle2 { get; set; }

        public double Bevel1 { get; set; }

        public double Bevel2 { get; set; }

        public double CrossMeas1 { get; set; }

        /// <summary>The two faces of the V, from the parsed geometry.</summary>
        public List<CutFace> CutFaces => CutData.CutFaces;
    }
}

/*
 * Holds a rectangular mortise's values as plain settable properties. Shape, offset, sizes, corner
 * radius and angle stay at their defaults until a parser sets them.
 */
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A rectangular mortise: shape, offsets, size, corner radius and angle.</summary>
    public class MortiseCut : CutBase
    {
        /// <summary>
        /// With no argument, the cut is typed RectMortise, and CutBase gives it a new GUID and an
        /// empty CutData.
        /// </summary>
        public MortiseCut() : base(CutType.RectMortise)
        {
        }

        public MortiseCut(CutType type) : base(type)
        {
        }

        /// <summary>
        /// Shape defaults to Square, the first TenonShape member.
        /// </summary>
        public TenonShape Shape { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        public double CutLenght { get; set; }

        public double CutWidth { get; set; }

        public double CutDepth { get; set; }

        public double CornerRadius { get; set; }

        public double Angle { get; set; }
    }
}

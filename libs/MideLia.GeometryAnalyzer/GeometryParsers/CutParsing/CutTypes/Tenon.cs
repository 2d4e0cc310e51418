/*
 * Holds a tenon's values as plain settable properties: shape, orientation, offset, start depth,
 * length, width, depth, radius and three angles. Nothing is derived here.
 */
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A tenon: shape, orientation, offsets, size, radius and angles.</summary>
    public class Tenon : CutBase
    {
        /// <summary>
        /// With no argument, the cut is typed RectMortiseFromTenon, and CutBase gives it a new GUID
        /// and an empty CutData. The other constructor lets the caller choose the type.
        /// </summary>
        public Tenon() : base(CutType.RectMortiseFromTenon)
        {
        }

        public Tenon(CutType type) : base(type)
        {
        }

        /// <summary>
        /// Shape defaults to Square, the first TenonShape member, until it is set.
        /// </summary>
        public TenonShape Shape { get; set; }

        public VectorDirection Orientation { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        public double StartDepth { get; set; }

        public double Length { get; set; }

        public double Width { get; set; }

        public double Depth { get; set; }

        public double Radius { get; set; }

        public double Angle { get; set; }

        public double Rotation { get; set; }

        public double Bevel { get; set; }
    }
}

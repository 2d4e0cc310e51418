/*
 * Holds the measured values of a dovetail mortise as plain settable properties. Nothing is derived
 * or checked here, so each value stays at zero or Square until a parser sets it.
 */
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A dovetail mortise: size, angles, cone and shape.</summary>
    public class DovetailMortise : CutBase
    {
        /// <summary>
        /// With no argument, the cut is typed DovetailMortiseNotched, and CutBase gives it a new
        /// GUID and an empty CutData.
        /// </summary>
        public DovetailMortise() : base(CutType.DovetailMortiseNotched)
        {
        }

        /// <summary>
        /// Lets the caller pick another cut type that reuses these fields.
        /// </summary>
        public DovetailMortise(CutType type) : base(type)
        {
        }

        public double CutLength { get; set; }

        public double CutDepth { get; set; }

        public double CutWidth { get; set; }

        public double Angle { get; set; }

        public double Rotation { get; set; }

        public double Cone { get; set; }

        public double CrossMeas { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        public TenonShape Shape { get; set; }
    }
}

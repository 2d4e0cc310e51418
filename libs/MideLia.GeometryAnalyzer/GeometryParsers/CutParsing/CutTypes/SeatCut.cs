/*
 * Holds one rectangular notch. BlockHouseHalfLapBTL merges several of these into one joint:
 * Position picks the lap slot, CutDepth and CutLenght become that lap's P values, and
 * DistanceFromStartByCenter sets the edge laps' shifts.
 */
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A rectangular notch (seat): offsets, size and angles; DistanceFromStartByCenter locates its middle.</summary>
    public class SeatCut : CutBase
    {
        public SeatCut() : base(CutType.RectNotch)
        {
        }

        public SeatCut(CutType type) : base(type)
        {
        }

        public double DistanceFromReferenceSide { get; set; }

        public double CutLenght { get; set; }

        public double CutDepth { get; set; }

        public double CutWidth { get; set; }

        public double Angle { get; set; }

        public double Bevel { get; set; }

        public double RotationAngle { get; set; }

        /// <summary>
        /// In a merged joint, an edge lap's shift is its centre minus the first lap's centre. For
        /// example, 2.5 minus 2.0 gives Lap3Shift 0.5.
        /// </summary>
        public double DistanceFromStartByCenter { get; set; }
    }
}

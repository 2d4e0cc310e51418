using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A log house half lap: up to four seat cuts at one place along the member, one on each
    /// long side, exported as one joint. Lap1 is on the reference side, Lap2 on the opposite
    /// side, Lap3 on the reference edge and Lap4 on the opposite edge. P03 and P08–P15 are the
    /// joint's parameters (side lap depth; depth and length of each lap in the order above);
    /// for a joint merged from seat cuts they come from the laps.
    /// </summary>
    public class BlockHouseHalfLapBTL : CutBase
    {
        public BlockHouseHalfLapBTL() : base(CutType.BlockHouseHalfLapByDetail)
        {
            ShapingLapCuts = new List<SeatCut>();
        }

        /// <summary>Merges the seat cuts (all at the same centre distance) into one joint.</summary>
        public BlockHouseHalfLapBTL(List<SeatCut> seatCuts) : base(CutType.BlockHouseHalfLap)
        {
            ShapingLapCuts = seatCuts?.ToList() ?? new List<SeatCut>();
            Lap1 = ShapingLapCuts.FirstOrDefault(x => x.Position == CutPosition.Side1);
            Lap2 = ShapingLapCuts.FirstOrDefault(x => x.Position == CutPosition.Side3);
            Lap3 = ShapingLapCuts.FirstOrDefault(x => x.Position == CutPosition.Side2);
            Lap4 = ShapingLapCuts.FirstOrDefault(x => x.Position == CutPosition.Side4);
            var first = Lap1 ?? ShapingLapCuts.FirstOrDefault();
            if (first != null)
            {
                Position = first.Position;
                DistanceFromStart1 = ShapingLapCuts.Min(x => x.DistanceFromStart1);
                var centre = first.DistanceFromStartByCenter;
                Lap3Shift = Lap3 != null ? Lap3.DistanceFromStartByCenter - centre : 0;
                Lap4Shift = Lap4 != null ? Lap4.DistanceFromStartByCenter - centre : 0;
            }
            P03 = 0;
            P08 = Lap1?.CutDepth ?? 0;
            P09 = Lap1?.CutLenght ?? 0;
            P10 = Lap2?.CutDepth ?? 0;
            P11 = Lap2?.CutLenght ?? 0;
            P12 = Lap3?.CutDepth ?? 0;
            P13 = Lap3?.CutLenght ?? 0;
            P14 = Lap4?.CutDepth ?? 0;
            P15 = Lap4?.CutLenght ?? 0;
        }

        /// <summary>The seat cuts the joint was made of.</summary>
        public List<SeatCut> ShapingLapCuts { get; }

        public SeatCut Lap1 { get; set; }
        public SeatCut Lap2 { get; set; }
        public SeatCut Lap3 { get; set; }
        public SeatCut Lap4 { get; set; }

        /// <summary>How far the reference edge lap's middle lies from the joint's middle along the member.</summary>
        public double Lap3Shift { get; set; }

        /// <summary>How far the opposite edge lap's middle lies from the joint's middle along the member.</summary>
        public double Lap4Shift { get; set; }

        public double P03 { get; set; }
        public double P08 { get; set; }
        public double P09 { get; set; }
        public double P10 { get; set; }
        public double P11 { get; set; }
        public double P12 { get; set; }
        public double P13 { get; set; }
        public double P14 { get; set; }
        public double P15 { get; set; }
    }
}

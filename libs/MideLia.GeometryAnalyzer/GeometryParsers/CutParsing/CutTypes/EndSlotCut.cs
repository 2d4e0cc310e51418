/*
 * Holds the values of a slot cut into a member end as plain settable properties. Orientation, two
 * offsets, the three sizes and three angles stay at their defaults until a parser sets them.
 */
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A slot cut into a member end: its orientation, offsets, size and angles.</summary>
    public class EndSlotCut : CutBase
    {
        /// <summary>
        /// With no argument, the cut is typed LogMachineEndSlot, and CutBase gives it a new GUID
        /// and an empty CutData.
        /// </summary>
        public EndSlotCut() : base(CutType.LogMachineEndSlot)
        {
        }

        public EndSlotCut(CutType type) : base(type)
        {
        }

        /// <summary>
        /// Orientation is a VectorDirection value and is kept apart from the Position face.
        /// </summary>
        public VectorDirection Orientation { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        public double DistanceFromCutPositionPlane { get; set; }

        public double CutLenght { get; set; }

        public double CutDepth { get; set; }

        public double CutWidth { get; set; }

        public double Angle { get; set; }

        public double Rotation { get; set; }

        public double Bevel { get; set; }
    }
}

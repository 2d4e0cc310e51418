/*
 * Holds a housing cut's offset, length, width, depth and two angles as plain settable properties.
 * Nothing is computed here.
 */
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A housing (pocket) cut: its offsets, size and angles.</summary>
    public class HousingCut : CutBase
    {
        /// <summary>
        /// With no argument, the cut is typed Housing, and CutBase gives it a new GUID and an empty
        /// CutData.
        /// </summary>
        public HousingCut() : base(CutType.Housing)
        {
        }

        public HousingCut(CutType type) : base(type)
        {
        }

        public double DistanceFromReferenceSide { get; set; }

        public double CutLenght { get; set; }

        public double CutWidth { get; set; }

        public double CutDepth { get; set; }

        public double Angle { get; set; }

        public double RotationAngle { get; set; }
    }
}

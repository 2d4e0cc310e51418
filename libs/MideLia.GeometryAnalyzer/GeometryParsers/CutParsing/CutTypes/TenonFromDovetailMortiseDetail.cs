/*
 * Holds a dovetail tenon built from a dovetail mortise detail as plain settable properties: depth,
 * rotation, bevel, orientation, cross offset, length, width, cone and angle. All of them stay at
 * their defaults until a parser sets them.
 */
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A dovetail tenon taken from a dovetail mortise detail: size, angles and cone.</summary>
    public class TenonFromDovetailMortiseDetail : CutBase
    {
        /// <summary>
        /// With no argument, the cut is typed DovetailTenonByDovetailMortiseDetail, and CutBase
        /// gives it a new GUID and an empty CutData.
        /// </summary>
        public TenonFromDovetailMortiseDetail() : base(CutType.DovetailTenonByDovetailMortiseDetail)
        {
        }

        public TenonFromDovetailMortiseDetail(CutType type) : base(type)
        {
        }

        public double Depth { get; set; }

        public double Rotation { get; set; }

        public double Bevel { get; set; }

        /// <summary>
        /// Orientation is a VectorDirection value, separate from the Position face in CutBase.
        /// </summary>
        public VectorDirection Orientation { get; set; }

        public double CrossMeas { get; set; }

        public double CutLength { get; set; }

        public double Width { get; set; }

        public double Cone { get; set; }

        public double Angle { get; set; }
    }
}

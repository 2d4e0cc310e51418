using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A rounded end profile: the contour length (its diameter), its orientation and offsets.</summary>
    public class ProfileCotour : CutBase
    {
        public ProfileCotour() : base(CutType.ProfileCotour)
        {
        }

        public ProfileCotour(CutType type) : base(type)
        {
        }

        public double ContourLegth { get; set; }

        public VectorDirection Orientation { get; set; }

        public double DistanceFromReferenceSide { get; set; }
    }
}

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>Corner shape of a tenon or mortise.</summary>
    public enum TenonShape
    {
        Square,
        Round,
        Rounded,
        Radius
    }
}

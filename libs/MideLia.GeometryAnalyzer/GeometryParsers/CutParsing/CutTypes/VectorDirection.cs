namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>Which end of the member a cut is oriented to.</summary>
    public enum VectorDirection
    {
        Start,
        End
    }
}

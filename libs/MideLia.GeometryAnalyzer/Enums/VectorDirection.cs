namespace MideLia.GeometryAnalyzer.Enums
{
    /// <summary>Which end of the member a cut is oriented to.</summary>
    public enum VectorDirection
    {
        Start,
        End
    }
}

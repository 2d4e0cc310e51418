namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>Left or right side of a cut, looking along the member.</summary>
    public enum PositionSide
    {
        Left,
        Right
    }
}

namespace MideLia.GeometryAnalyzer.Enums
{
    /// <summary>Left or right side of a cut, looking along the member.</summary>
    public enum PositionSide
    {
        Left,
        Right
    }
}

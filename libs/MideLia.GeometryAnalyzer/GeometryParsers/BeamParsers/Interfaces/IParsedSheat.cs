namespace MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>A parsed sheathing panel (e.g. a CLT panel) of a frame layer.</summary>
    public interface IParsedSheat : IParsedElement
    {
    }
}

using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>An element whose geometry was measured into a box: the element and the box's planes.</summary>
    public interface IParsedElement
    {
        Element E { get; }

        BoundingPlanes BP { get; }
    }
}

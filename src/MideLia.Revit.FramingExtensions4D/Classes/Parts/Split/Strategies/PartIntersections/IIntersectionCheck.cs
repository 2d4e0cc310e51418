/*
 * Contract testing whether a given line intersects what the implementer holds.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections
{
	public interface IIntersectionCheck
    {
        bool Intersects(Line line);
    }
}

/*
 * Contract that takes a document, a line start point and the frame's bottom-to-top direction, and
 * returns a start point and an end point through out parameters.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Intersect
{
	public interface IProfileIntersectionProvider
    {
        void ProvideIntersection(Document doc, XYZ lineStartPoint,
                                            XYZ frameBottomToTopDirection,
                                            out XYZ startPoint, 
                                            out XYZ endPoint);
    }
}

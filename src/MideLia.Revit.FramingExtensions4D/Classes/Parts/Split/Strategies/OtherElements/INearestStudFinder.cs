/*
 * Contract finding the nearest stud line from a point and a side vector.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.OtherElements
{
	public interface INearestStudFinder
	{
		Line FindNearest(XYZ point, XYZ side);

	}

}

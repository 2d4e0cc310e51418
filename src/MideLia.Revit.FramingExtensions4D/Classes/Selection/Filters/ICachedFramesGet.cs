/*
 * Contract that returns the TotalFrame associated with a Revit element.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters
{
	public interface ICachedFramesGet
	{
		TotalFrame GetFrame(Element element);

	}
}

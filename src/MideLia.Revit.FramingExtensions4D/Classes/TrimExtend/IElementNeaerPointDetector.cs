/*
 * Contract returning the elements near a location in a document, leaving out one element id.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.TrimExtend
{
	public interface IElementNeaerPointDetector
	{
		IEnumerable<Element> GetElementsNearEnd(XYZ location, Document doc, ElementId exclude);
	}
}

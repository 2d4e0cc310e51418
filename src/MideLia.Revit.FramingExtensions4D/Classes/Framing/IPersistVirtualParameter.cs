/*
 * Contract for persisting virtual parameter values onto a Revit element.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
	public interface IPersistVirtualParameter
	{
		void PersistVirtualParameters(Element element);
	}
}

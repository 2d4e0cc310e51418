/*
 * Contract that collects info about deleted vertical opening elements through Add, then fixes
 * horizontal elements and returns a boolean.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
	public interface IDeletedVerticalOpeningElementsManager
	{
		void Add(DeletedVerticalOpeningElementInfo item);
		bool FixHorizontalElements();
	}
}

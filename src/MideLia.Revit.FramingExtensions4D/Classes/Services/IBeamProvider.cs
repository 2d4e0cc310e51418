using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Services
{
	public interface IBeamProvider<T>
	where T : Element
	{
		/// <summary>
		/// Returns all beams in active document.
		/// </summary>
		/// <param name="doc">Active document.</param>
		/// <returns>All beams.</returns>
		List<T> GetAllBeams(Document doc);
	}
}

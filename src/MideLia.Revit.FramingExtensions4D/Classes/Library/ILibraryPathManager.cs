/*
 * Contract to set a library path as first, plus a parameterless Remove.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Library
{
	public interface ILibraryPathManager
	{
		void SetAsFirst(string path);
		void Remove();
	}
}

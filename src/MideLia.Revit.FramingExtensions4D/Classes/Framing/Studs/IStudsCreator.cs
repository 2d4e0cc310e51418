/*
 * Contract for creating studs that returns a boolean result.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs
{
	public interface IStudsCreator
	{
		bool CreateStuds();
	}
}

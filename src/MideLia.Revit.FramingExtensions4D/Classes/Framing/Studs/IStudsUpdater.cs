/*
 * Contract for a parameterless step that updates studs.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs
{
	public interface IStudsUpdater
	{
		void UpdateStuds();
	}
}

/*
 * Generic contract for a parameterless update step.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
	public interface IUpdater
	{
		void Update();
	}
}

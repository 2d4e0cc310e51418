/*
 * Contract for a single parameterless step that sets Z deltas.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ
{
	public interface ISetZDeltas
	{
		void SetZDeltas();
	}
}

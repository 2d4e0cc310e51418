/*
 * Contract for a parameterless step that applies custom connection cuts.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
	public interface ICustomConnectionCutter
	{
		void Cut();
	}
}

/*
 * Whether a hip or valley beam is a single centered beam, or the left or right one of several.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
	public enum HipValleyBeamInsertedPossition
	{
		SingleCenter,
		MultipleLeft,
		MultipleRight
	}
}

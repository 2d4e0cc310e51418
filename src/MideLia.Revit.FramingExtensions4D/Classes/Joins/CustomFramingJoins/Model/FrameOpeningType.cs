/*
 * Distinguishes a standard opening from a joined opening.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
	public enum FrameOpeningType
	{
		StandardOpening,
		JoinedOpening
	}
}

/*
 * Where a brace is added relative to the wall; NONE comes first and so is the default.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
	public enum BraceAddPossiton
	{
		NONE,
		ToExternalSide,
		ToInternalSide,
		ToCenter,
		ToCenterSided
	}
}

/*
 * Reference positions along three axes: left-right, front-back and elevation, each with a center.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Dimensions
{
	public enum SpecialReferenceType
	{
        Left,
        CenterLR,
		Right,
		Front,
		CenterFB,
		Back,
		Bottom,
		CenterElevation,
		Top
	}
}

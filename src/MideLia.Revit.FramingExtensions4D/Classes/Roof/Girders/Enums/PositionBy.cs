/*
 * Reference for positioning girders: vertical or horizontal distance from the top ridge, from a
 * level, or from an element.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums
{
	public enum PositionBy
	{
		VerticalDistanceFromTopRidge,
		HorizontalDistanceFromTopRidge,
		VerticalDistanceFromLevel,
		HorizontalDistanceFromElement,

	}
}

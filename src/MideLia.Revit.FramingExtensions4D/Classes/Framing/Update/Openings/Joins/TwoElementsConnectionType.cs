/*
 * Kind of connection between two elements, with explicit values starting at None = 0.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
	public enum TwoElementsConnectionType
	{
		None = 0,
		L = 1,
		T = 2,
	}
}

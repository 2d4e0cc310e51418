/*
 * Which ends of an element to lengthen: none, start, end or both.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Split
{
	public enum LengthenEndType
	{
		None,
		Start,
		End,
		Both
	}
}

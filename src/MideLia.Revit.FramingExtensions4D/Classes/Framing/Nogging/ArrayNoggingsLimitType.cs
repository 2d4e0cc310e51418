/*
 * Two rules for where arrays of noggings are limited within a frame.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
	public enum ArrayNoggingsLimitType
	{
		MiddleOfFrame,
		OneFromArray1OneFromArray2
	}
}

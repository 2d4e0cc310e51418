/*
 * Whether to split all plates or only the one with a given number.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Split
{
	public enum SplitPlateTypes
	{
		All,
		OneWithNumber
	}
}

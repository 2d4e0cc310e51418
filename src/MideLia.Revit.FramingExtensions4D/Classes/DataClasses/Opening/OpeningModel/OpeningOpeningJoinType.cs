/*
 * Kinds of join between two openings, including an Invalid value.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
	public enum OpeningOpeningJoinType
	{
		WindowToWindow,
		Invalid,
		DoorToWindow,
	}
}

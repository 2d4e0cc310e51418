/*
 * Which framing element hosts a vertical hole; Invalid is zero and so is the default value.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles
{
	public enum VerticalHoleHostType
	{
		Invalid = 0,

		Top ,

		Bottom,

		Nogging,

		AdditionalHorizontal,

	}
}

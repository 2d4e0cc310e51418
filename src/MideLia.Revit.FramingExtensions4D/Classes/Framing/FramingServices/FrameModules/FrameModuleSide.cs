/*
 * Side of a frame module, with Undefined as the default value.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules
{
	public enum FrameModuleSide
	{
		Undefined,
		Left,
		Right
	}
}

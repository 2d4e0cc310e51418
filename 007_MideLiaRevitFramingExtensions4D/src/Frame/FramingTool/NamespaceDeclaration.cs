// MarkConfig imports this namespace but uses no type of it.
namespace MideLia.Revit.FramingExtensions4D.Frame.FramingTool
{
}

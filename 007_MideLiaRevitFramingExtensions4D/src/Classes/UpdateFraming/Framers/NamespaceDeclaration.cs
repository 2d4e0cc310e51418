// Declares the namespace MideLia.Revit.FramingExtensions4D.Classes.UpdateFraming.Framers. The add-in's files import it with a using line, but none of
// them calls a type of it, so it holds no types.
namespace MideLia.Revit.FramingExtensions4D.Classes.UpdateFraming.Framers
{
}

// Declares the namespace MideLia.Revit.Extentions.Extensions.Doc. The add-in's files import it with a using line, but none of
// them calls a type of it that belongs here so far, so it holds no types.
namespace MideLia.Revit.Extentions.Extensions.Doc
{
}

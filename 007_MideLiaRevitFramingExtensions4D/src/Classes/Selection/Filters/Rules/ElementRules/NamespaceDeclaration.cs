// ModifyPartSplit imports this namespace but uses no type of it.
namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters.Rules.ElementRules
{
}

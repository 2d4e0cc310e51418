using Autodesk.Revit.DB;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// Names a rule after its category as the document calls it; a category the document lacks
    /// keeps its built-in name, a group rule (no category) keeps its own name.
    /// </summary>
    public class RuleCategoryNameProvider : IValueProvider<MeasureRule, string>
    {
        private readonly Document _document;

        public RuleCategoryNameProvider(Document document)
        {
            _document = document;
        }

        public string Provide(MeasureRule rule)
        {
            if (rule.Category == -1)
            {
                return rule.Name;
            }

            var category = _document == null ? null : Category.GetCategory(_document, new ElementId(rule.Category));
            return category != null ? category.Name : ((BuiltInCategory)rule.Category).ToString().Replace("OST_", string.Empty);
        }
    }
}

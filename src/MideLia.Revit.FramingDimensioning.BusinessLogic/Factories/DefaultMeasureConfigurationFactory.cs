using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using MideLia.Revit.FramingDimensioning.Common.Factories;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// The configuration a new Smart Dimensions setup starts with: one rule each for structural
    /// framing, the point and face based details group (group 1),
    /// rebar, grids and levels (grids and levels not joined), named by the rule name provider.
    /// </summary>
    public class DefaultMeasureConfigurationFactory : IFactory<MeasureConfiguration, string>
    {
        public const int PointBasedDetailsGroupId = 1;

        private readonly IValueProvider<MeasureRule, string> _measureRuleNameProvider;

        public DefaultMeasureConfigurationFactory(Document document)
            : this(new RuleCategoryNameProvider(document))
        {
        }

        public DefaultMeasureConfigurationFactory(IValueProvider<MeasureRule, string> measureRuleNameProvider)
        {
            _measureRuleNameProvider = measureRuleNameProvider;
        }

        public virtual MeasureConfiguration Create(string name)
        {
            var configuration = new MeasureConfiguration { Name = name };
            var views = GetStandardAvailableViews();

            configuration.Rules.Add(CategoryRule(BuiltInCategory.OST_StructuralFraming, views));
            configuration.Rules.Add(new MeasureRule(GetPointBasedDetailsAvailableViews())
            {
                Name = "Point & Face Based Details",
                GroupId = PointBasedDetailsGroupId,
                IsPointBased = true
            });
            configuration.Rules.Add(Named(GetRebarRule(views)));

            var grids = CategoryRule(BuiltInCategory.OST_Grids, views);
            grids.CommonDetails.JoinMeasures = false;
            configuration.Rules.Add(grids);

            var levels = CategoryRule(BuiltInCategory.OST_Levels, views);
            levels.CommonDetails.JoinMeasures = false;
            configuration.Rules.Add(levels);

            return configuration;
        }

        public static List<ElementViewType> GetStandardAvailableViews()
        {
            return new List<ElementViewType>
            {
                ElementViewType.Horizontal,
                ElementViewType.Vertical,
                ElementViewType.Section,
                ElementViewType.Diagonal
            };
        }

        /// <summary>
        /// Point and face based details have no location line, so they are always seen as a
        /// section; the horizontal and vertical tabs are kept for details placed on a line.
        /// </summary>
        public static List<ElementViewType> GetPointBasedDetailsAvailableViews()
        {
            return new List<ElementViewType>
            {
                ElementViewType.Horizontal,
                ElementViewType.Vertical,
                ElementViewType.Section
            };
        }

        public static MeasureRule GetRebarRule(IEnumerable<ElementViewType> availableViews)
        {
            return new MeasureRule(availableViews)
            {
                Name = "Rebar",
                Category = (int)BuiltInCategory.OST_Rebar
            };
        }

        private MeasureRule CategoryRule(BuiltInCategory category, IEnumerable<ElementViewType> views)
        {
            return Named(new MeasureRule(views) { Category = (int)category });
        }

        private MeasureRule Named(MeasureRule rule)
        {
            rule.Name = _measureRuleNameProvider.Provide(rule);
            return rule;
        }
    }
}

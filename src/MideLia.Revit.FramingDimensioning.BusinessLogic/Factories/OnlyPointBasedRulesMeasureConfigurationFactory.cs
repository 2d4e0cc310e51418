/*
 * A configuration factory that adds no behavior of its own: both constructors pass their argument
 * straight to DefaultMeasureConfigurationFactory, and Create returns the base result unchanged.
 */
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Factories
{
	public class OnlyPointBasedRulesMeasureConfigurationFactory : DefaultMeasureConfigurationFactory
	{
		public OnlyPointBasedRulesMeasureConfigurationFactory(Document document) : base(document)
		{
		}

		public OnlyPointBasedRulesMeasureConfigurationFactory(IValueProvider<MeasureRule, string> measureRuleNameProvider)
			: base(measureRuleNameProvider)
		{
		}

		/// <summary>
		/// This override only delegates, so callers get exactly what the base class builds for the
		/// name.
		/// </summary>
		public override MeasureConfiguration Create(string name)
		{
			return base.Create(name);
		}
	}
}

using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of the positioning rule of the hosted metal details' dimensions.
    /// </summary>
    public class HdDimensioningRulesTabProvider : SmartAssembliesTabProviderBase
    {
        public HdDimensioningRulesTabProvider()
            : base("HdDimensioningRules", "Dimensioning Rules", "DimensioningRulesSide")
        {
        }

        protected override string GetTabImageName(SmartAssembliesSettingsVM settings)
        {
            return "HdDimensioningRules" + PositioningRuleSuffix(settings.PositioningRule);
        }
    }
}

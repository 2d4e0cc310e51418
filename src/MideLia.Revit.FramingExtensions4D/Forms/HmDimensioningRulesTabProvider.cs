using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of the positioning rule of the hosted concrete details' dimensions.
    /// </summary>
    public class HmDimensioningRulesTabProvider : SmartAssembliesTabProviderBase
    {
        public HmDimensioningRulesTabProvider()
            : base("HmDimensioningRules", "Dimensioning Rules", "DimensioningRulesSide")
        {
        }

        protected override string GetTabImageName(SmartAssembliesSettingsVM settings)
        {
            return "HmDimensioningRules" + PositioningRuleSuffix(settings.PositioningRule);
        }
    }
}

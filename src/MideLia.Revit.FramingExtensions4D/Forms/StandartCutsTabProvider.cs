using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of the dimensioning of standard cuts of the main element; its picture follows the positioning rule.
    /// </summary>
    public class StandartCutsTabProvider : SmartAssembliesTabProviderBase
    {
        public StandartCutsTabProvider()
            : base("StandartCuts", "Standard Cuts", "StandartCutsSide")
        {
        }

        protected override string GetTabImageName(SmartAssembliesSettingsVM settings)
        {
            return "StandartCuts" + PositioningRuleSuffix(settings.PositioningRule);
        }
    }
}

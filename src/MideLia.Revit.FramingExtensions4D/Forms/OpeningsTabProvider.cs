using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of the dimensioning of the main element's openings; its picture follows the positioning rule.
    /// </summary>
    public class OpeningsTabProvider : SmartAssembliesTabProviderBase
    {
        public OpeningsTabProvider()
            : base("Openings", "Openings", "OpeningsSide")
        {
        }

        protected override string GetTabImageName(SmartAssembliesSettingsVM settings)
        {
            return "Openings" + PositioningRuleSuffix(settings.PositioningRule);
        }
    }
}

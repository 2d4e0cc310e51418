using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of the views the hosted concrete details are dimensioned in; its picture shows the chosen views.
    /// </summary>
    public class HmCommonDimensioningInViewTabProvider : SmartAssembliesTabProviderBase
    {
        public HmCommonDimensioningInViewTabProvider()
            : base("HmCommonDimensioningInView", "Common Dimensioning in View", "CommonDimensioningSide")
        {
        }

        protected override string GetTabImageName(SmartAssembliesSettingsVM settings)
        {
            return "HmCommonDimensioning" + ViewsSuffix(settings.VisibilityConcreteDetails);
        }
    }
}

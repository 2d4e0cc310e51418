using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of the views the hosted metal details are dimensioned in; its picture shows the chosen views.
    /// </summary>
    public class HdCommonDimensioningInViewTabProvider : SmartAssembliesTabProviderBase
    {
        public HdCommonDimensioningInViewTabProvider()
            : base("HdCommonDimensioningInView", "Common Dimensioning in View", "CommonDimensioningSide")
        {
        }

        protected override string GetTabImageName(SmartAssembliesSettingsVM settings)
        {
            return "HdCommonDimensioning" + ViewsSuffix(settings.VisibilitySteelDetails);
        }
    }
}

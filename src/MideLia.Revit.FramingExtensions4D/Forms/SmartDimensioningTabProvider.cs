using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of the smart dimensions of the main element; its picture shows the views the main element is shown in.
    /// </summary>
    public class SmartDimensioningTabProvider : SmartAssembliesTabProviderBase
    {
        public SmartDimensioningTabProvider()
            : base("SmartDimensioning", "Smart Dimensions", "SmartDimensionsSide")
        {
        }

        protected override string GetTabImageName(SmartAssembliesSettingsVM settings)
        {
            return "SmartDimensioning" + ViewsSuffix(settings.VisibilityMainElement);
        }
    }
}

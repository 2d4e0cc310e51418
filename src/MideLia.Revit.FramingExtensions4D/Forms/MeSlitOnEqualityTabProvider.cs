using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of merging equal dimension segments of the main element; its picture shows whether they are merged.
    /// </summary>
    public class MeSlitOnEqualityTabProvider : SmartAssembliesTabProviderBase
    {
        public MeSlitOnEqualityTabProvider()
            : base("MeSplitOnEquality", "Split on Equality", "SplitOnEqualitySide")
        {
        }

        protected override string GetTabImageName(SmartAssembliesSettingsVM settings)
        {
            return SplitOnEqualityImageName(settings.MainElementSplitOnEquality);
        }
    }
}

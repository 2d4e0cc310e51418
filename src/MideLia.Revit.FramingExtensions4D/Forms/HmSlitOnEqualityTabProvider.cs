/*
 * Gives the split-on-equality tab its key, caption and side picture name, and picks the tab's
 * picture from the HostedConcreteSplitOnEquality setting of the smart assemblies settings.
 */
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of merging equal dimension segments of hosted concrete details.
    /// </summary>
    public class HmSlitOnEqualityTabProvider : SmartAssembliesTabProviderBase
    {
        public HmSlitOnEqualityTabProvider()
            : base("HmSplitOnEquality", "Split on Equality", "SplitOnEqualitySide")
        {
        }

        protected override string GetTabImageName(SmartAssembliesSettingsVM settings)
        {
            // Only this one setting decides the picture; the shared base helper turns it into the
            // name.
            return SplitOnEqualityImageName(settings.HostedConcreteSplitOnEquality);
        }
    }
}

/*
 * Gives the split-on-equality tab its key, caption and side picture name, and picks the tab's
 * picture from the HostedSteelSplitOnEquality setting of the smart assemblies settings.
 */
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of merging equal dimension segments of hosted metal details.
    /// </summary>
    public class HdSlitOnEqualityTabProvider : SmartAssembliesTabProviderBase
    {
        public HdSlitOnEqualityTabProvider()
            : base("HdSplitOnEquality", "Split on Equality", "SplitOnEqualitySide")
        {
        }

        protected override string GetTabImageName(SmartAssembliesSettingsVM settings)
        {
            // Only this one setting decides the picture; the shared base helper turns it into the
            // name.
            return SplitOnEqualityImageName(settings.HostedSteelSplitOnEquality);
        }
    }
}

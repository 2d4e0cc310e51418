/*
 * Shows the rebar split-on-equality tab: it hands three fixed names to
 * SmartAssembliesTabProviderBase and takes its picture from the rebar settings alone.
 */
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of merging equal dimension segments of rebars.
    /// </summary>
    public class RebarSplitOnEqualityTabProvider : SmartAssembliesTabProviderBase
    {
        public RebarSplitOnEqualityTabProvider()
            : base("RebarSplitOnEquality", "Split on Equality", "SplitOnEqualitySide")
        {
        }

        protected override string GetTabImageName(SmartAssembliesSettingsVM settings)
        {
            // Only RebarsSplitOnEquality picks the picture, so edits to the main element or hosted
            // split groups leave it unchanged; a null settings throws here.
            return SplitOnEqualityImageName(settings.RebarsSplitOnEquality);
        }
    }
}

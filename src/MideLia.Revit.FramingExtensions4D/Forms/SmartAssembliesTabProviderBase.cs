using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// A tab of the Smart Assemblies window whose inner picture follows the settings: the derived
    /// tab names the picture, "..\Resources\Images\SM\Tabs\&lt;name&gt;.png". An exception from the
    /// settings is swallowed and leaves the previous picture in place.
    /// </summary>
    public abstract class SmartAssembliesTabProviderBase : TreeViewTabProviderBase
    {
        protected SmartAssembliesTabProviderBase(string tag, string displayName, string sideImageName)
        {
            TAG = tag;
            DisplayName = displayName;
            TabOutterImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\TabSide\" + sideImageName + ".png";
        }

        /// <summary>
        /// The picture's file name without its extension for the given settings.
        /// </summary>
        protected abstract string GetTabImageName(SmartAssembliesSettingsVM settings);

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                TabInnerImage = @"..\Resources\Images\SM\Tabs\" + GetTabImageName(settings) + ".png";
            }
            catch
            {
            }
        }

        /// <summary>
        /// "TL" for TopLeft, "NS" for NoRule; no suffix for the other rules.
        /// </summary>
        protected static string PositioningRuleSuffix(DimensionPositioningRules rule)
        {
            switch (rule)
            {
                case DimensionPositioningRules.TopLeft:
                    return "TL";
                case DimensionPositioningRules.NoRule:
                    return "NS";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// F, S and B in that fixed order for each shown view.
        /// </summary>
        protected static string ViewsSuffix(VisibilitySettings views)
        {
            var suffix = string.Empty;
            if (views.Front)
            {
                suffix += "F";
            }
            if (views.Side)
            {
                suffix += "S";
            }
            if (views.Back)
            {
                suffix += "B";
            }
            return suffix;
        }

        /// <summary>
        /// "SplitOnEquality", with "E" when equal segments are merged.
        /// </summary>
        protected static string SplitOnEqualityImageName(SplitOnEqualitySettings splitOnEquality)
        {
            return splitOnEquality.SplitOnEquality ? "SplitOnEqualityE" : "SplitOnEquality";
        }
    }
}

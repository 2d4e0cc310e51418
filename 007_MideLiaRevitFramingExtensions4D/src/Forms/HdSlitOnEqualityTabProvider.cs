using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of merging equal dimension segments of hosted metal details.
    /// </summary>
    public class HdSlitOnEqualityTabProvider : TreeViewTabProviderBase
    {
        public HdSlitOnEqualityTabProvider()
        {
            TAG = "HdSplitOnEquality";
            DisplayName = "Split on Equality";
            TabOutterImage = @"pack://application:,,,/MideLia;component\Forms\Resources\Images\SM\TabSide\SplitOnEqualitySide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string TabName = "SplitOnEquality";
                if (settings.HostedSteelSplitOnEquality.SplitOnEquality)
                {
                    TabName += "E";
                }
                TabName += ".png";
                TabInnerImage = @"..\Resources\Images\SM\Tabs\" + TabName;
            }
            catch
            {
            }
        }
    }
}

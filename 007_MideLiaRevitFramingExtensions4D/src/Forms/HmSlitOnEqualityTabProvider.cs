using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of merging equal dimension segments of hosted concrete details.
    /// </summary>
    public class HmSlitOnEqualityTabProvider : TreeViewTabProviderBase
    {
        public HmSlitOnEqualityTabProvider()
        {
            TAG = "HmSplitOnEquality";
            DisplayName = "Split on Equality";
            TabOutterImage = @"pack://application:,,,/MideLia;component\Forms\Resources\Images\SM\TabSide\SplitOnEqualitySide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string TabName = "SplitOnEquality";
                if (settings.HostedConcreteSplitOnEquality.SplitOnEquality)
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

using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of the views the hosted metal details are dimensioned in; its picture shows the chosen views.
    /// </summary>
    public class HdCommonDimensioningInViewTabProvider : TreeViewTabProviderBase
    {
        public HdCommonDimensioningInViewTabProvider()
        {
            TAG = "HdCommonDimensioningInView";
            DisplayName = "Common Dimensioning in View";
            TabOutterImage = @"pack://application:,,,/MideLia;component\Forms\Resources\Images\SM\TabSide\CommonDimensioningSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string TabName = "HdCommonDimensioning";
                if (settings.VisibilitySteelDetails.Front)
                {
                    TabName += "F";
                }
                if (settings.VisibilitySteelDetails.Side)
                {
                    TabName += "S";
                }
                if (settings.VisibilitySteelDetails.Back)
                {
                    TabName += "B";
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

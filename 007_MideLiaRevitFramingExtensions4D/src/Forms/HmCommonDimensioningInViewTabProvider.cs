using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of the views the hosted concrete details are dimensioned in; its picture shows the chosen views.
    /// </summary>
    public class HmCommonDimensioningInViewTabProvider : TreeViewTabProviderBase
    {
        public HmCommonDimensioningInViewTabProvider()
        {
            TAG = "HmCommonDimensioningInView";
            DisplayName = "Common Dimensioning in View";
            TabOutterImage = @"pack://application:,,,/MideLia;component\Forms\Resources\Images\SM\TabSide\CommonDimensioningSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string TabName = "HmCommonDimensioning";
                if (settings.VisibilityConcreteDetails.Front)
                {
                    TabName += "F";
                }
                if (settings.VisibilityConcreteDetails.Side)
                {
                    TabName += "S";
                }
                if (settings.VisibilityConcreteDetails.Back)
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

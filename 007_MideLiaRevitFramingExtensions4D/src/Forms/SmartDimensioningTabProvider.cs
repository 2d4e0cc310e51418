using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of the smart dimensions of the main element; its picture shows the views the main element is shown in.
    /// </summary>
    public class SmartDimensioningTabProvider : TreeViewTabProviderBase
    {
        public SmartDimensioningTabProvider()
        {
            TAG = "SmartDimensioning";
            DisplayName = "Smart Dimensions";
            TabOutterImage = @"pack://application:,,,/MideLia;component\Forms\Resources\Images\SM\TabSide\SmartDimensionsSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string TabName = "SmartDimensioning";
                if (settings.VisibilityMainElement.Front)
                {
                    TabName += "F";
                }
                if (settings.VisibilityMainElement.Side)
                {
                    TabName += "S";
                }
                if (settings.VisibilityMainElement.Back)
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

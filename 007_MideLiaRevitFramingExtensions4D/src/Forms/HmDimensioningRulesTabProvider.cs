using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tab of the positioning rule of the hosted concrete details' dimensions.
    /// </summary>
    public class HmDimensioningRulesTabProvider : TreeViewTabProviderBase
    {
        public HmDimensioningRulesTabProvider()
        {
            TAG = "HmDimensioningRules";
            DisplayName = "Dimensioning Rules";
            TabOutterImage = @"pack://application:,,,/MideLia;component\Forms\Resources\Images\SM\TabSide\DimensioningRulesSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string TabName = "HmDimensioningRules";
                switch (settings.PositioningRule)
                {
                    case DimensionPositioningRules.TopLeft:
                        TabName += "TL";
                        break;
                    case DimensionPositioningRules.NoRule:
                        TabName += "NS";
                        break;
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

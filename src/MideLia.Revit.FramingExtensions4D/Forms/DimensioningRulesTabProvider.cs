/*
 * Names the dimensioning rules tab and, on each RefreshTabImages call, points its inner image at a
 * file chosen by the settings' positioning rule.
 */
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    public class DimensioningRulesTabProvider : TreeViewTabProviderBase
    {
        public DimensioningRulesTabProvider()
        {
            TAG = "DimensioningRules";
            DisplayName = "Dimensioning Rules";


            TabOutterImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\TabSide\DimensioningRulesSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string TabName = "DimensioningRules";

                // TopLeft gives DimensioningRulesTL.png and NoRule gives DimensioningRulesNS.png;
                // any other value matches no case and yields DimensioningRules.png.
                switch(settings.PositioningRule)
                {
                    case DimensionPositioningRules.TopLeft:
                        TabName += "TL";
                        break;

                    case DimensionPositioningRules.NoRule:
                        TabName += "NS";
                        break;

                }

                TabName += ".png";

                // The inner image is a relative path, unlike the pack URI used for the outer
                // image; if reading the settings throws, the empty catch leaves the previous value
                // in place.
                TabInnerImage = @"..\Resources\Images\SM\Tabs\" + TabName;
            }
            catch
            { }
        }
    }
}

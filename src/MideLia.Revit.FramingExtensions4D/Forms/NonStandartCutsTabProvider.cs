/*
 * Names the non-standard cuts tab and rebuilds its inner image name from two settings: the
 * positioning rule and whether non-standard cuts are joined.
 */
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    public class NonStandartCutsTabProvider: TreeViewTabProviderBase
    {
        public NonStandartCutsTabProvider()
        {
            TAG = "NonStandartCuts";
            DisplayName = "NonStandardCuts";


            TabOutterImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\TabSide\NonStandartCutsSide.png";
            
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string TabName = "NonStandartCuts";
                // Uses the same rule suffixes as the dimensioning rules tab: TL for TopLeft, NS
                // for NoRule, and none for any other value.
                switch (settings.PositioningRule)
                {
                    case DimensionPositioningRules.TopLeft:
                        TabName += "TL";
                        break;

                    case DimensionPositioningRules.NoRule:
                        TabName += "NS";
                        break;

                }


                // J is added after the rule suffix, so TopLeft with joining on gives
                // NonStandartCutsTLJ.png, and joining alone gives NonStandartCutsJ.png.
                if(settings.JoinNonStandartCuts)
                {
                    TabName += "J";
                }


                TabName += ".png";

                TabInnerImage = @"..\Resources\Images\SM\Tabs\" + TabName;
            }
            catch
            { }
        }
    }
}

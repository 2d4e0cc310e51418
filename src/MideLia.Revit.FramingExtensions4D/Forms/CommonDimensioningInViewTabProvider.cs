/*
 * Names the tab that edits common dimensioning in view and keeps its inner image in step with the
 * main element priorities. RefreshTabImages builds a file name from the Front, Side and Back
 * results and stores a relative path to that file.
 */
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    public class CommonDimensioningInViewTabProvider : TreeViewTabProviderBase
    {
        public CommonDimensioningInViewTabProvider()
        {
            TAG = "CommonDimensioningInView";
            DisplayName = "Common Dimensioning in View";


            TabOutterImage = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Resources\Images\SM\TabSide\CommonDimensioningSide.png";
           
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                // Suffixes are appended in the fixed order F, S, B. Front and Back true with Side
                // false gives CommonDimensioningFB.png, and with none true the name is
                // CommonDimensioning.png.
                string TabName = "CommonDimensioning";

                if (settings.MainElementPriorities.Front())
                {
                    TabName += "F";

                }
                if (settings.MainElementPriorities.Side())
                {
                    TabName += "S";

                }
                if (settings.MainElementPriorities.Back())
                {
                    TabName += "B";
                }

                TabName += ".png";

                TabInnerImage = @"..\Resources\Images\SM\Tabs\" + TabName;
            }
            catch
            { }
        }
        
        

       

    }
}

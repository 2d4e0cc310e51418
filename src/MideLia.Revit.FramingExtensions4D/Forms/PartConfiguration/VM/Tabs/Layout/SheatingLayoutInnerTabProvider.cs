/*
 * Sets up the inner sheathing layout tab with the tag SheathingLayoutTab, the localized inner
 * sheathing caption, and the Sheathing_LayoutTree_Tab1 images.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class SheatingLayoutInnerTabProvider : MouseMoveChangeImageTabBase
    {
        
        public SheatingLayoutInnerTabProvider() : base()
        {            
            // SheatingLayoutOuterTabProvider sets the same tag, so inner and outer layout tabs
            // share one identifier.
            TAG = "SheathingLayoutTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionInnerSheating");
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\SheathingLayout\";
            // The inner tabs use the Tab1 images and the outer tabs use Tab2.
            BaseImageName = "Sheathing_LayoutTree_Tab1";
            SetDefaultImages();
        }
        
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {            
        }
    }
}

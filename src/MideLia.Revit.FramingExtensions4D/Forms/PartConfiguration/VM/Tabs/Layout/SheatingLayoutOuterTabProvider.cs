/*
 * Sets up the outer sheathing layout tab with the tag SheathingLayoutTab, the localized outer
 * sheathing caption, and the Sheathing_LayoutTree_Tab2 images.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class SheatingLayoutOuterTabProvider : MouseMoveChangeImageTabBase
    {
        
        public SheatingLayoutOuterTabProvider() : base()
        {            
            // This tag is shared with SheatingLayoutInnerTabProvider; the caption and images tell
            // the two apart.
            TAG = "SheathingLayoutTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionOuterSheating");
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\SheathingLayout\";
            BaseImageName = "Sheathing_LayoutTree_Tab2";
            // Called after the path and image name are assigned.
            SetDefaultImages();
        }
        
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {            
        }
    }
}

/*
 * Sets up the outer sheathing mark tab with the tag SheatingMarkTab, the localized outer sheathing
 * caption, and the Sheathing_LayoutTree_Tab2 images reused from the layout folder.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class SheatingMarkOuterTabProvider : MouseMoveChangeImageTabBase
    {
        
        public SheatingMarkOuterTabProvider() : base()
        {            
            // This tag is shared with SheatingMarkInnerTabProvider, and the caption and images
            // match the outer layout tab.
            TAG = "SheatingMarkTab";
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

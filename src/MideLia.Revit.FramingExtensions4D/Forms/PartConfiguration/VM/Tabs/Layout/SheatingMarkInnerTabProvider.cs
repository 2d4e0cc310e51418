/*
 * Sets up the inner sheathing mark tab with the tag SheatingMarkTab, the localized inner sheathing
 * caption, and the Sheathing_LayoutTree_Tab1 images reused from the layout folder.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class SheatingMarkInnerTabProvider : MouseMoveChangeImageTabBase
    {
        
        public SheatingMarkInnerTabProvider() : base()
        {            
            // SheatingMarkOuterTabProvider sets the same tag.
            TAG = "SheatingMarkTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionInnerSheating");
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\SheathingLayout\";
            BaseImageName = "Sheathing_LayoutTree_Tab1";
            // Called after the path and image name are assigned.
            SetDefaultImages();
        }
        
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {            
        }
    }
}

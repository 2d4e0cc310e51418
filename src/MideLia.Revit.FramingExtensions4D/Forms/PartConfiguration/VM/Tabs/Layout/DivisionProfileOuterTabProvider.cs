/*
 * Sets up a layout tab with the tag DivisionProfileTab, the localized outer sheathing caption, and
 * the Sheathing_LayoutTree_Tab2 images from the sheathing layout folder.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class DivisionProfileOuterTabProvider : MouseMoveChangeImageTabBase
    {
        
        public DivisionProfileOuterTabProvider() : base()
        {            
            TAG = "DivisionProfileTab";
            // Only a resource key is passed here, unlike the CNC tabs that also pass a default
            // text.
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionOuterSheating");
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\SheathingLayout\";
            // SheatingLayoutOuterTabProvider uses the same caption and image; only the tag
            // differs.
            BaseImageName = "Sheathing_LayoutTree_Tab2";
            SetDefaultImages();
        }
        
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {            
        }
    }
}

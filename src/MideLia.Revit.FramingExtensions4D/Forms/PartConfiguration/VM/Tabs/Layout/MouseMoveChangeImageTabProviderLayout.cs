/*
 * Three sheathing layout tabs, all drawing images from the SheathingLayout folder. Each sets TAG,
 * a caption, the folder and a base name, then calls SetDefaultImages so the default 2D and 3D
 * paths use them. The inner additional-opening-offset tab and the division profile tab share a
 * caption key and base name, Sheathing_LayoutTree_Tab1. They differ only in TAG, so they show
 * identical images.
 */
using System.Text;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.EnterImageTabs;
using MideLia.BimCore.HostSubParts;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;


namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class AdditionalOpeningOffsetInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public AdditionalOpeningOffsetInnerTabProvider()
        {
            TAG = "AdditionalOpeningOffsetTab";

            DisplayName = FramingLocalizationUtils.GetString("globalCaptionInnerSheating", "");

            BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";

            BaseImageName = "Sheathing_LayoutTree_Tab1";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {

        }
    }

    /// <summary>
    /// Uses Sheathing_LayoutTree_Tab2, the same base name as SplitSettingsTabProvider, so both tabs
    /// show the same pictures.
    /// </summary>
    public class AdditionalOpeningOffsetOutterTabProvider : MouseMoveChangeImageTabBase
    {
        public AdditionalOpeningOffsetOutterTabProvider()
        {
            TAG = "AdditionalOpeningOffsetTab";

            DisplayName = FramingLocalizationUtils.GetString("globalCaptionOuterSheating", "");

            BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";

            BaseImageName = "Sheathing_LayoutTree_Tab2";

            SetDefaultImages();
        }
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {

        }

    }

    /// <summary>
    /// Differs from AdditionalOpeningOffsetInnerTabProvider only by TAG "DivisionProfileTab".
    /// </summary>
    public class DivisionProfileInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public DivisionProfileInnerTabProvider()
        {
            TAG = "DivisionProfileTab";

            DisplayName = FramingLocalizationUtils.GetString("globalCaptionInnerSheating", "");

            BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";

            BaseImageName = "Sheathing_LayoutTree_Tab1";

            SetDefaultImages();
        }
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {

        }

    }

}

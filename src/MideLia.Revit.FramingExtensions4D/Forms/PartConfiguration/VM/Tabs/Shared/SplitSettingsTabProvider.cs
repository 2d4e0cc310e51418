/*
 * Defines the special layout tab, which sets its TAG, caption, image folder and base name and then
 * calls SetDefaultImages so the default paths use them.
 */
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.EnterImageTabs;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Shared;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;
using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Shared
{
    public class SplitSettingsTabProvider : MouseMoveChangeImageTabBase
    {
        public SplitSettingsTabProvider()
        {
            TAG = "SplitSettingsTab";

            // Unlike the other FramingLocalizationUtils calls here, this one passes a non-empty
            // second argument, "Special Layout".
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSpecialLayout", "Special Layout");

            BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";

            // Same folder and base name as AdditionalOpeningOffsetOutterTabProvider, so both tabs
            // show the same images.
            BaseImageName = "Sheathing_LayoutTree_Tab2";

            SetDefaultImages();

        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
            
        }
    }
}

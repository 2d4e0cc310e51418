/*
 * Four tabs for the L connection, one for each combination of inner or outer corner with inner or
 * outer sheathing. Each sets the shared TAG, a localized caption, its own folder under Tabs\L and
 * a base name, then calls SetDefaultImages last so the default paths use those values. The tab
 * numbers in the base names do not follow the order of the classes here. Outer-inner uses Tab1,
 * inner-inner Tab2, outer-outer Tab3 and inner-outer Tab4. These tabs share TAG
 * "PartConnectionSettingsTab" with the end-connection tabs and the T connection tab.
 */
using System.Text;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    /// <summary>
    /// Uses the Inner-Corner-Outer-Sheating folder with base name LConnectionTree_Tab4.
    /// </summary>
    public class LInnerCornerOuterTabProvider : MouseMoveChangeImageTabBase
    {
        public LInnerCornerOuterTabProvider()
        {
            TAG = "PartConnectionSettingsTab";

            DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionInnerOuterSheating");

            BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\L\\Inner-Corner-Outer-Sheating\\";

            BaseImageName = "LConnectionTree_Tab4";

            SetDefaultImages();
        }


        public void RefreshTabImages(SheathingConfigurationVM settings)
        {

        }
    }

    /// <summary>
    /// Uses the Inner-Corner-Inner-Sheating folder with base name LConnectionTree_Tab2.
    /// </summary>
    public class LInnerCornerInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public LInnerCornerInnerTabProvider()
        {
            TAG = "PartConnectionSettingsTab";

            DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionInnerInnerSheating");

            BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\L\\Inner-Corner-Inner-Sheating\\";

            BaseImageName = "LConnectionTree_Tab2";

            SetDefaultImages();
        }


        public void RefreshTabImages(SheathingConfigurationVM settings)
        {

        }

    }
    /// <summary>
    /// Uses the Outer-Corner-Inner-Sheating folder with base name LConnectionTree_Tab1.
    /// </summary>
    public class LOutterCornerInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public LOutterCornerInnerTabProvider()
        {
            TAG = "PartConnectionSettingsTab";

            DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionOuterInnerSheating");

            BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\L\\Outer-Corner-Inner-Sheating\\";

            BaseImageName = "LConnectionTree_Tab1";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {

        }
    }

    /// <summary>
    /// Uses the Outer-Corner-Outer-Sheating folder with base name LConnectionTree_Tab3.
    /// </summary>
    public class LOuterCornerOuterTabProvider : MouseMoveChangeImageTabBase
    {
        public LOuterCornerOuterTabProvider()
        {
            TAG = "PartConnectionSettingsTab";

            DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionOuterOutterSheating");

            BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\L\\Outer-Corner-Outer-Sheating\\";

            BaseImageName = "LConnectionTree_Tab3";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {

        }
    }
}

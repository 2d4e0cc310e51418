/*
 * Three sheathing connection tabs, for a free end-end connection and for the inner and outer
 * start-end connections. Each sets the shared TAG, a localized caption, its image folder and base
 * name, and then calls SetDefaultImages. That call must come last, because it builds the default
 * image paths from BaseImagePath and BaseImageName. All three use the same TAG, so TAG does not
 * distinguish them.
 */
using System.Text;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F
{
    /// <summary>
    /// The default images resolve to EndConnectionTree_Tab4_2D.png and _3D.png in the
    /// Free-End-End-Outer-Inner folder. On a non-wall or steel host, the Images part of the path is
    /// swapped by GetBaseImagePath.
    /// </summary>
    public class FreeEndEndTabProvider : MouseMoveChangeImageTabBase
    {
        public FreeEndEndTabProvider()
        {
            TAG = "PartConnectionSettingsTab";

            DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionFreeEndEndConnectionSheathing");

            BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\EndConnection\\Free-End-End-Outer-Inner\\";

            BaseImageName = "EndConnectionTree_Tab4";

            SetDefaultImages();
        }
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {

        }

    }

    /// <summary>
    /// Uses the Start-End-Connection-Inner folder with base name EndConnectionTree_Tab1.
    /// </summary>
    public class FreeStartEndInner : MouseMoveChangeImageTabBase
    {
        public FreeStartEndInner()
        {
            TAG = "PartConnectionSettingsTab";

            DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionStartEndConnectionInnerSheathing");

            BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\EndConnection\\Start-End-Connection-Inner\\";

            BaseImageName = "EndConnectionTree_Tab1";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {


        }

    }

    /// <summary>
    /// Uses the Start-End-Connection-Outer folder with base name EndConnectionTree_Tab2.
    /// </summary>
    public class FreeStartEndOuter : MouseMoveChangeImageTabBase
    {
        public FreeStartEndOuter()
        {
            TAG = "PartConnectionSettingsTab";

            DisplayName = Ac.Mui.Localization.GetString(@"globalCaptionStartEndConnectionOuterSheathing");

            BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\EndConnection\\Start-End-Connection-Outer\\";

            BaseImageName = "EndConnectionTree_Tab2";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {

        }
    }

}

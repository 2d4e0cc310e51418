/*
 * Defines a tab for the free-end sheathing connection, whose images come from the
 * Free-End-Outer-Inner folder with base name EndConnectionTree_Tab3. It sets its TAG, caption,
 * folder and base name before SetDefaultImages so the default 2D and 3D paths use them.
 */
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using System.Text;
using System.Xml.Serialization;
using MideLia.BimCore.HostSubParts;
using MideLia.Revit.FramingExtensions4D.ConnectionOps;
using MideLia.CollectionExtensions;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.ConfigurationTrees;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class FreeEndStartTabProvider : MouseMoveChangeImageTabBase
    {
        public FreeEndStartTabProvider()
        {
            TAG = "PartConnectionSettingsTab";

            // The caption comes from FramingLocalizationUtils, not Ac.Mui.Localization as in the
            // other connection tabs.
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndConnectionSheathing", "");

            BaseImagePath = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\EndConnection\\Free-End-Outer-Inner\\";

            BaseImageName = "EndConnectionTree_Tab3";

            SetDefaultImages();
        }
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {

        }

    }
}

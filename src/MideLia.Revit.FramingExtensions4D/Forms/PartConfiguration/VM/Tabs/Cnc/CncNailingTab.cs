/*
 * Sets up the CNC nailing tab with a fixed tag, the CNC_Nailing_Tab1 images, and one localized
 * caption shared by the tab and its group box.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Enums;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class CncNailingTab : MouseMoveChangeImageTabBase
    {
        public CncNailingTab() : base()
        {
            TAG = "CncNailingTab";
            // The same key with an empty second argument is used for both captions, so they always
            // match.
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSheathingCncNailing", "");
            GroupBoxDisplayName = FramingLocalizationUtils.GetString("globalCaptionSheathingCncNailing", "");
            // A WPF pack URI into this assembly's resource folder for CNC tab images.
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "CNC_Nailing_Tab1";
            SetDefaultImages();
        }
    }
}

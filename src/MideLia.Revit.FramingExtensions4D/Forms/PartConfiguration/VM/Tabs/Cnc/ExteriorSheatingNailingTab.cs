/*
 * Sets up the exterior sheathing nailing tab, with a fixed tag and the CNC_Nailing_Tab1 images;
 * the caller supplies resource keys and default texts for both the tab caption and its group box
 * caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Enums;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class ExteriorSheatingNailingTab : MouseMoveChangeImageTabBase
    {
        public ExteriorSheatingNailingTab(string displayNameMlCode, string displayNameDefault, string groupBoxNameMlCode, string groupBoxNameDefault) : base()
        {
            TAG = "ExteriorSheatingNailingTab";
            // Each caption is looked up with the caller's key, and the caller's default text is
            // passed as the second argument.
            DisplayName = FramingLocalizationUtils.GetString(displayNameMlCode, displayNameDefault);
            GroupBoxDisplayName = FramingLocalizationUtils.GetString(groupBoxNameMlCode, groupBoxNameDefault);
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            // The same image set as CncNailingTab and InteriorSheatingNailingTab, so only the tag
            // and captions tell these tabs apart.
            BaseImageName = "CNC_Nailing_Tab1";
            SetDefaultImages();
        }
        public void RefreshTabImages(AdvancedConfigVM settings)
        {
        }
    }
}

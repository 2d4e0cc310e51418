/*
 * Sets up the pads nailing tab with a fixed tag, a localized caption that defaults to Pads, and
 * the PadsNailing_Tab image set from the CNC folder.
 */
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class PadsNailingConfigTab : MouseMoveChangeImageTabBase
    {
        public PadsNailingConfigTab() : base()
        {
            TAG = "PadsNailingConfigTab";
            
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            // The caption is set after the image path; these assignments are independent, and only
            // SetDefaultImages has to come after the image fields.
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionPadsConfigTab", "Pads");
            BaseImageName = "PadsNailing_Tab";
            SetDefaultImages(); 
        }
        public void RefreshTabImages(AdvancedConfigVM settings)
        {
        }
    }
}

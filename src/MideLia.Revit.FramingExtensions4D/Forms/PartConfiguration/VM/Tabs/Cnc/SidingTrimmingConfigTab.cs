/*
 * Sets up the siding trimming tab with a fixed tag, a localized caption that defaults to Siding
 * Trimming, and the SidingTrimming_Tab image set from the CNC tab image folder.
 */
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Enums;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class SidingTrimmingConfigTab : MouseMoveChangeImageTabBase
    {        
        public SidingTrimmingConfigTab() : base()
        {           
            TAG = "SidingTrimmingConfigTab"; 
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSidingTrimming", "Siding Trimming");
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "SidingTrimming_Tab";
            // Called last, so it sees the image path and name set just above.
            SetDefaultImages();
        }        
        public void RefreshTabImages(AdvancedConfigVM settings)
        {
        }        
    }
}

/*
 * Sets up the sheathing trimming tab with a fixed tag, a localized caption that has an English
 * default, and the SheathingTrimming_Tab image set from the CNC folder.
 */
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Enums;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class SheetingTrimmingConfigTab : MouseMoveChangeImageTabBase
    {        
        public SheetingTrimmingConfigTab() : base()
        {           
            // The tag keeps the class name's spelling, while the caption default and the image
            // name use the Sheathing spelling.
            TAG = "SheetingTrimmingConfigTab"; 
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSheetingTrimming", "Sheathing Trimming");
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "SheathingTrimming_Tab";
            // Called last, after both image fields are set.
            SetDefaultImages();
        }        
        public void RefreshTabImages(AdvancedConfigVM settings)
        {
        }        
    }
}

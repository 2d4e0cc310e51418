/*
 * Sets up the membrane nailing tab with a fixed tag, a localized caption that has an English
 * default, and the MembraneNailing_Tab image set from the CNC folder.
 */
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class MembraneNailingConfigTab : MouseMoveChangeImageTabBase
    {        
        public MembraneNailingConfigTab() : base()
        {           
            TAG = "MembraneNailingConfigTab"; 
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionMembraneNailing", "Membrane Nailing");
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            // Several marking tab providers reuse this same image name.
            BaseImageName = "MembraneNailing_Tab";
            // Called last, once both image fields are set.
            SetDefaultImages();
        }        
        public void RefreshTabImages(AdvancedConfigVM settings)
        {
        }        
    }
}

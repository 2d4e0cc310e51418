/*
 * Sets up the nailers marking tab with a fixed tag, a localized caption whose default text is
 * Position Marking, and the NailersMarking_Tab image set.
 */
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class NailersMarkingConfigTabProvider : MouseMoveChangeImageTabBase
    {        
        public NailersMarkingConfigTabProvider() : base()
        {           
            // The tag ends in ConfigTab while the class name ends in TabProvider; code that looks
            // tabs up by tag must use this string.
            TAG = "NailersMarkingConfigTab"; 
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionNailersMarking", "Position Marking");
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "NailersMarking_Tab";
            // Called after the path and image name are assigned.
            SetDefaultImages();
        }        
        public void RefreshTabImages(AdvancedConfigVM settings)
        {
        }        
    }
}

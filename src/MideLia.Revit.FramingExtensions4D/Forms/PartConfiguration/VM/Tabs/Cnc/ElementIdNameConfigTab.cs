/*
 * Sets up the element identification tab with a fixed tag, a localized caption that has an English
 * default, and the CNC_Mark_Tab image set.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class ElementIdNameConfigTab : MouseMoveChangeImageTabBase
    {        
        public ElementIdNameConfigTab() : base()
        {           
            // ElementNamingConfigTab assigns this same tag, caption and image name, so the two
            // tabs share one identifier.
            TAG = "ElementIdNameConfigTab"; 
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionElementIdentification", "Element Identification");
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "CNC_Mark_Tab";
            SetDefaultImages();
        }        
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {            
        }        
    }
}

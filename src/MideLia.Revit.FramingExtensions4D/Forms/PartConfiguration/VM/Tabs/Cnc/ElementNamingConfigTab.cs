/*
 * Sets up a tab that, apart from its class name and the settings type RefreshTabImages accepts, is
 * identical to ElementIdNameConfigTab: same tag, caption and CNC_Mark_Tab images.
 */
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Enums;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class ElementNamingConfigTab : MouseMoveChangeImageTabBase
    {        
        public ElementNamingConfigTab() : base()
        {           
            // The tag string is the one ElementIdNameConfigTab uses, not one derived from this
            // class name.
            TAG = "ElementIdNameConfigTab"; 
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionElementIdentification", "Element Identification");
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "CNC_Mark_Tab";
            // Called after the path and image name are set.
            SetDefaultImages();
        }        
        public void RefreshTabImages(AdvancedConfigVM settings)
        {            
        }        
    }
}

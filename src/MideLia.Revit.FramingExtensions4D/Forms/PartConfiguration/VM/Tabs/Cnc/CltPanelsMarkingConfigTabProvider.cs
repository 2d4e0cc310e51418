/*
 * Sets up a CNC marking tab whose tag and caption come from the caller, with the
 * MembraneNailing_Tab image set taken from the CNC tab image folder.
 */
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using MideLia.Revit.FramingExtensions4D.Enums;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class CltPanelsMarkingConfigTabProvider : MouseMoveChangeImageTabBase
    {
        public CltPanelsMarkingConfigTabProvider(string tagName, string displayName) : base()
        {
            // Tag and caption are used exactly as given; no localization lookup happens here.
            TAG = tagName;
            DisplayName = displayName;
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "MembraneNailing_Tab";
            // Called last, after both image fields are assigned.
            SetDefaultImages();
        }        
        public void RefreshTabImages(MarkingConfigVM settings)
        {   
        }        
    }
}

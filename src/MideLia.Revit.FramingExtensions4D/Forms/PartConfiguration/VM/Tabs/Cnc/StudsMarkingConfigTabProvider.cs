/*
 * Sets up a CNC studs marking tab whose tag and caption come from the caller, with the
 * MembraneNailing_Tab image set from the CNC folder.
 */
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using MideLia.Revit.FramingExtensions4D.Enums;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class StudsMarkingConfigTabProvider : MouseMoveChangeImageTabBase
    {
        
        public StudsMarkingConfigTabProvider(string tagName, string displayName) : base()
        {
            // Tag and caption are stored exactly as passed.
            TAG = tagName;
            DisplayName = displayName;
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "MembraneNailing_Tab";
            // Called after the path and image name are assigned.
            SetDefaultImages();
        }
        
        public void RefreshTabImages(MarkingConfigVM settings)
        {   
        }
        
    }
}

/*
 * Sets up a CNC marking tab for details, with the caller's tag and caption and the
 * MembraneNailing_Tab image set from the CNC tab image folder.
 */
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using MideLia.Revit.FramingExtensions4D.Enums;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class DetailsMarkingConfigTabProvider : MouseMoveChangeImageTabBase
    {
        
        public DetailsMarkingConfigTabProvider(string tagName, string displayName) : base()
        {
            // The caller chooses the tag, so several instances can carry different identifiers.
            TAG = tagName;
            DisplayName = displayName;
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "MembraneNailing_Tab";
            // Called only after the base path and image name are assigned.
            SetDefaultImages();
        }
        
        public void RefreshTabImages(MarkingConfigVM settings)
        {   
        }
        
    }
}

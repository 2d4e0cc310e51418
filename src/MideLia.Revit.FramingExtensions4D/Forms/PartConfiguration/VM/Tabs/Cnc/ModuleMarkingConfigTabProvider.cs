/*
 * Sets up a CNC module marking tab whose tag and caption come from the caller, with the
 * CNC_Mark_Tab image set from the CNC tab image folder.
 */
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using MideLia.Revit.FramingExtensions4D.Enums;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class ModuleMarkingConfigTabProvider : MouseMoveChangeImageTabBase
    {
        public ModuleMarkingConfigTabProvider(string tagName, string displayName) : base()
        {
            // Tag and caption are stored as given, without localization here.
            TAG = tagName;
            DisplayName = displayName;
            BaseImagePath = @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = "CNC_Mark_Tab";
            // Called after the path and image name are assigned.
            SetDefaultImages();
        }        
        public void RefreshTabImages(MarkingConfigVM settings)
        {   
        }        
    }
}

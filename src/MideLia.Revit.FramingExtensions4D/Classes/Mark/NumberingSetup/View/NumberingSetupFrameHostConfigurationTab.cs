/*
 * Tab model for the frame host numbering page. It is tagged
 * NumberingSetupFrameHostConfigurationTab, and its caption comes from FramingLocalizationUtils
 * under the globalCaptionFrameHostNumberingSetup key.
 */
using Ac.Mui;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupFrameHostConfigurationTab : MouseMoveChangeImageTabBase
    {
        public NumberingSetupFrameHostConfigurationTab()
        {
            TAG = "NumberingSetupFrameHostConfigurationTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionFrameHostNumberingSetup","");
        }
    }
}

/*
 * Tab model for the general numbering setup page. It sets its TAG key and a localized caption from
 * the globalCaptionNumberingSetup string.
 */
using Ac.Mui;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;


namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupConfigurationTab : MouseMoveChangeImageTabBase
    {
        public NumberingSetupConfigurationTab()
        {
            TAG = "NumberingSetupConfigurationTab";
            DisplayName = Localization.GetString("globalCaptionNumberingSetup");
        }
    }
}

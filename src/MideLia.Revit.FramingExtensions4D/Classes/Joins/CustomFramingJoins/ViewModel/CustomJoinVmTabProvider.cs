/*
 * Sets up the single custom join tab: its tag and captions, and the image folder and base name,
 * which are assigned before SetDefaultImages is called.
 */
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomJoinVmTabProvider : MouseMoveChangeImageTabBase
    {
        public CustomJoinVmTabProvider()
        {
            TAG = "CustomJoinTab";
            DisplayName = "Custom Joins";
            GroupBoxDisplayName = "Custom Joins";

            BaseImagePath = @"..\Resources\Images\Tabs\CNC\";
            BaseImageName = "CNC_Nailing_Tab1";
            SetDefaultImages();
        }
    }
}

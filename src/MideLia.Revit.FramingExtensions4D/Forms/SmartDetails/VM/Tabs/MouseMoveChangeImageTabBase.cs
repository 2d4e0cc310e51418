namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    /// <summary>
    /// Base of the Smart Details configuration tabs: a tab whose pictures change while an option
    /// is hovered, as in the part configuration window. Its caption is that of the first detail
    /// priority; the tabs of priorities 2 to 4 set their own.
    /// </summary>
    public class MouseMoveChangeImageTabBase : PartConfiguration.VM.Tabs.MouseMoveChangeImageTabBase
    {
        public MouseMoveChangeImageTabBase()
        {
            DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 1";
        }
    }
}

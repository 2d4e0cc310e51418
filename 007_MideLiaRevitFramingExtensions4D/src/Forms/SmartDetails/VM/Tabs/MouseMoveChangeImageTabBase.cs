namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    /// <summary>
    /// Base of the Smart Details configuration tabs: a tab whose pictures change while an option
    /// is hovered, as in the part configuration window.
    /// </summary>
    public class MouseMoveChangeImageTabBase : PartConfiguration.VM.Tabs.MouseMoveChangeImageTabBase
    {
    }
}

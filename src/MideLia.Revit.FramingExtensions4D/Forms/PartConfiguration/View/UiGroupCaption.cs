namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    /// <summary>
    /// The caption of a group of settings in a configuration tab, with the pictures the tab shows
    /// while the group is hovered: DisplayImage names the 2D picture, DisplayImageSecondary the 3D
    /// one (each the suffix of the picture's file name; empty for the tab's default picture).
    /// </summary>
    public class UiGroupCaption
    {
        public string DisplayName { get; set; } = string.Empty;

        public string DisplayImage { get; set; } = string.Empty;

        public string DisplayImageSecondary { get; set; } = string.Empty;

        public override string ToString()
        {
            return DisplayName ?? string.Empty;
        }
    }
}

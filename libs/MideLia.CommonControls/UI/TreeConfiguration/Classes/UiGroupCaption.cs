namespace MideLia.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// The caption of a group of options in a tab, with the pictures the tab shows while the
    /// group is hovered: DisplayImage for the 2D picture, DisplayImageSecondary for the 3D one
    /// (each the suffix of the picture's file name; empty for the tab's default picture).
    /// </summary>
    public class UiGroupCaption
    {
        public string Caption { get; set; }

        public string DisplayImage { get; set; }

        public string DisplayImageSecondary { get; set; }

        public override string ToString()
        {
            return Caption ?? string.Empty;
        }
    }
}

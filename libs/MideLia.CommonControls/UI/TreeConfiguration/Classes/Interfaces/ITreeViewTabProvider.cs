namespace MideLia.CommonControls.UI.TreeConfiguration.Classes.Interfaces
{
    /// <summary>
    /// One tab shown for a node of the configuration tree: its key (TAG, which also names the
    /// template the tab is shown with), caption, pictures and the data it edits.
    /// </summary>
    public interface ITreeViewTabProvider
    {
        string TAG { get; set; }

        string DisplayName { get; set; }

        /// <summary>
        /// The picture inside the tab (a pack URI).
        /// </summary>
        string TabInnerImage { get; set; }

        /// <summary>
        /// The picture beside the tab (a pack URI).
        /// </summary>
        string TabOutterImage { get; set; }

        bool TabOutterImageVisible { get; set; }

        /// <summary>
        /// The caption of the box around the tab's settings; null for none.
        /// </summary>
        string GroupBoxDisplayName { get; set; }

        /// <summary>
        /// The object the tab edits.
        /// </summary>
        object Data { get; set; }
    }
}

using Ac.ProgressBar;

namespace MideLia.Revit.Extentions.Utilities
{
    /// <summary>
    /// Steps aside for a message box during a long command: Hide takes the running progress off
    /// the screen for the moment, Show brings it back as it was.
    /// </summary>
    public static class ProgressUtilities
    {
        /// <summary>
        /// Hides the progress without ending its run; nothing happens when it is not shown.
        /// </summary>
        public static void Hide()
        {
            if (Progress.IsShown)
            {
                Progress.Hide(false);
            }
        }

        /// <summary>
        /// Shows a hidden progress again, with its title and comment. A progress whose run has
        /// ended (no title left) stays closed.
        /// </summary>
        public static void Show()
        {
            if (!Progress.IsShown && !string.IsNullOrEmpty(Progress.Title))
            {
                Progress.Show(false);
            }
        }
    }
}

using System.Diagnostics;

namespace Ac.Gui.Controls
{
    /// <summary>
    /// Opens a link (a web address or a help file) with the program the system has for it.
    /// </summary>
    public static class HttpLinkLauncher
    {
        /// <summary>
        /// Hands the link to the shell. Returns whether it was asked to open one.
        /// </summary>
        public static bool OpenLink(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }
            using (Process.Start(new ProcessStartInfo(url.Trim()) { UseShellExecute = true }))
            {
            }
            return true;
        }
    }
}

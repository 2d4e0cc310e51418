using System;
using System.Diagnostics;

namespace Ac.Gui.Controls
{
    /// <summary>
    /// Opens a web link in the user's default browser.
    /// </summary>
    public static class HttpLinkLauncher
    {
        /// <summary>
        /// Opens an http(s) link through the shell, which hands it to the default browser.
        /// Anything that is not an absolute http or https address is refused, so a setting cannot
        /// start a program. Returns whether the browser was asked to open the link.
        /// </summary>
        public static bool OpenLink(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }
            Uri uri;
            if (!Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri)
                || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
            {
                throw new ArgumentException("Not a web link: " + url, nameof(url));
            }
            var startInfo = new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true };
            using (Process.Start(startInfo))
            {
            }
            return true;
        }
    }
}

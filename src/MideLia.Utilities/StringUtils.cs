using System;
using System.Text;

namespace MideLia.Utilities
{
    /// <summary>
    /// String helpers for file names and time stamps.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Characters Windows does not allow in file names, besides control characters. The
        /// folder separators are not among them.
        /// </summary>
        private const string InvalidFileNameChars = "<>:\"|?*";

        /// <summary>
        /// Replaces every character that is not allowed in a file name with '_'. Folder separators
        /// are kept, so a name may still carry subfolders, e.g. "Sub\a:b.xml" gives "Sub\a_b.xml".
        /// Null gives an empty string.
        /// </summary>
        public static string PrepareFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return string.Empty;
            }

            var result = new StringBuilder(fileName.Length);
            foreach (char c in fileName)
            {
                result.Append(c < 32 || InvalidFileNameChars.IndexOf(c) >= 0 ? '_' : c);
            }

            return result.ToString().Trim();
        }

        /// <summary>
        /// The current local time down to minutes, usable in file and folder names, e.g.
        /// "2024-03-05_14-07".
        /// </summary>
        public static string GetTimeStampWithMinutes()
        {
            return DateTime.Now.ToString("yyyy-MM-dd_HH-mm");
        }
    }
}

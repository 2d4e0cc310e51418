using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Ac.Mui.Properties
{
    /// <summary>
    /// The translated texts of the add-in, one table a language. A table is the file
    /// Mui/&lt;language&gt;.txt beside the assembly (e.g. Mui/de.txt), one "key=text" a line, read
    /// once on first use; '#' starts a comment line, and \n in a text is a line break. A language
    /// without a file has no translations.
    /// </summary>
    public static class Resources
    {
        private static readonly object _sync = new object();
        private static readonly Dictionary<string, Dictionary<string, string>> _tables =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The folder the tables are read from.
        /// </summary>
        public static string Folder
        {
            get
            {
                var location = typeof(Resources).Assembly.Location;
                var dir = string.IsNullOrEmpty(location) ? AppDomain.CurrentDomain.BaseDirectory : Path.GetDirectoryName(location);
                return Path.Combine(dir ?? string.Empty, "Mui");
            }
        }

        /// <summary>
        /// The text of a key in a language (a two-letter code or a culture name such as "de-AT",
        /// which falls back to "de"), or null when that language has no text for the key.
        /// </summary>
        public static string GetString(string key, string language)
        {
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(language))
            {
                return null;
            }
            string text;
            if (GetTable(language).TryGetValue(key, out text))
            {
                return text;
            }
            var dash = language.IndexOf('-');
            if (dash > 0 && GetTable(language.Substring(0, dash)).TryGetValue(key, out text))
            {
                return text;
            }
            return null;
        }

        private static Dictionary<string, string> GetTable(string language)
        {
            lock (_sync)
            {
                Dictionary<string, string> table;
                if (!_tables.TryGetValue(language, out table))
                {
                    table = Read(Path.Combine(Folder, language + ".txt"));
                    _tables[language] = table;
                }
                return table;
            }
        }

        private static Dictionary<string, string> Read(string path)
        {
            var table = new Dictionary<string, string>(StringComparer.Ordinal);
            if (!File.Exists(path))
            {
                return table;
            }
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                if (line.Length == 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                var eq = line.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
            return table;
        }
    }
}

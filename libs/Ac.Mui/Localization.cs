using System;
using System.Globalization;
using Ac.Mui.Properties;

namespace Ac.Mui
{
    /// <summary>
    /// Looks up the text of a resource key in the user's language. The language is the one the
    /// add-in asked for (AppDomain data "SmartDockDesiredLanguage", set at start-up), else the
    /// user interface culture. A key without a translation gives the default text the caller
    /// passes, else the key itself, so a missing text still shows something readable.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// The AppDomain data slot that holds the language the add-in asked for.
        /// </summary>
        public const string DesiredLanguageDomainKey = "SmartDockDesiredLanguage";

        /// <summary>
        /// The language texts are looked up in.
        /// </summary>
        public static string Language
        {
            get
            {
                var desired = AppDomain.CurrentDomain.GetData(DesiredLanguageDomainKey) as string;
                return string.IsNullOrWhiteSpace(desired) ? CultureInfo.CurrentUICulture.Name : desired.Trim();
            }
        }

        /// <summary>
        /// The text of the key, or the key itself when it has none.
        /// </summary>
        public static string GetString(string key)
        {
            return GetString(key, null);
        }

        /// <summary>
        /// The text of the key, or defaultText when it has none (the key itself when defaultText
        /// is null too).
        /// </summary>
        public static string GetString(string key, string defaultText)
        {
            var text = Resources.GetString(key, Language);
            if (text != null)
            {
                return text;
            }
            return defaultText ?? key ?? string.Empty;
        }
    }
}

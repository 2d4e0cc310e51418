namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Texts of the framing tools in the user's language. A key without a translation gives the
    /// default text, or the key itself when no default (or an empty one) is given.
    /// </summary>
    public static class FramingLocalizationUtils
    {
        public static string GetString(string key, string defaultText = null)
        {
            return Ac.Mui.Localization.GetString(key, string.IsNullOrEmpty(defaultText) ? null : defaultText);
        }
    }
}

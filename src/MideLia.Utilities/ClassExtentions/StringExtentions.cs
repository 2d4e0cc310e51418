using System.Text.RegularExpressions;

namespace MideLia.Utilities.ClassExtentions
{
    public static class StringExtentions
    {
        /// <summary>
        /// Reads the first run of digits in text into result, e.g. "Level 02" gives 2. Returns
        /// false and leaves result unchanged when text holds no number that fits an int.
        /// </summary>
        public static bool ExtractIntegerFromString(this string text, ref int result)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            var match = Regex.Match(text, @"-?\d+");
            int value;
            if (match.Success && int.TryParse(match.Value, out value))
            {
                result = value;
                return true;
            }
            return false;
        }
    }
}

namespace MideLia.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// Checks for the text a user types into a number row (RuleParameterExtended.ValidationCallback).
    /// Numbers may be plain, fractions, feet and inches or metric with a unit.
    /// </summary>
    public static class Validator
    {
        /// <summary>
        /// True when the text is a number.
        /// </summary>
        public static bool ValidateDouble(string text)
        {
            double value;
            return RuleParameterExtended.TryParseNumber(text, out value);
        }

        /// <summary>
        /// True when the text is a number not below zero.
        /// </summary>
        public static bool ValidateDoubleValuePossitive(string text)
        {
            double value;
            return RuleParameterExtended.TryParseNumber(text, out value) && value >= 0;
        }
    }
}

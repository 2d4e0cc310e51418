using System;
using Ac.Mui;

namespace MideLia.Revit.WPFStyles.Attributes
{
    /// <summary>
    /// Names the resource key of the caption of an enum member (or a property), with the English
    /// text shown when the key has no translation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
    public class LocalizationKeyAttribute : Attribute
    {
        public LocalizationKeyAttribute(string key, string defaultText)
        {
            Key = key;
            DefaultText = defaultText;
        }

        /// <summary>
        /// The resource key.
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// The text when the key has no translation.
        /// </summary>
        public string DefaultText { get; }

        /// <summary>
        /// The caption in the user's language.
        /// </summary>
        public string Text
        {
            get { return Localization.GetString(Key, DefaultText); }
        }
    }
}

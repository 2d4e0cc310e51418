using System;
using Ac.Mui;

namespace MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    /// <summary>
    /// Names the resource key of the caption of an enum member, with the English text shown
    /// when the key has no translation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class LocalizedAttribute : Attribute
    {
        public LocalizedAttribute(string key, string defaultText)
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

using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The caption key of an enum member under the name these callers use; read like any
    /// LocalizationKeyAttribute.
    /// </summary>
    public sealed class LocalizedAttribute : LocalizationKeyAttribute
    {
        public LocalizedAttribute(string key, string defaultText)
            : base(key, defaultText)
        {
        }
    }
}

/*
 * Gives an enum value a display caption by reflection: the member's DescriptionAttribute wins,
 * then its LocalizationKeyAttribute text, then the value's name.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Captions of enum values.
    /// </summary>
    public static class EnumHellper
    {
        /// <summary>
        /// The value's Description, else its localized caption (LocalizationKey), else its name.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            // A value matching no declared member, such as combined flags or an undefined number,
            // has no field, so its ToString text is returned.
            if (field == null)
            {
                return name;
            }
            if (field.GetCustomAttribute<DescriptionAttribute>() is DescriptionAttribute description)
            {
                return description.Description;
            }
            // This also finds LocalizedAttribute, which derives from LocalizationKeyAttribute.
            if (field.GetCustomAttribute<LocalizationKeyAttribute>() is LocalizationKeyAttribute localized)
            {
                return localized.Text;
            }
            return name;
        }
    }
}

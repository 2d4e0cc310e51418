using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using Ac.Mui;
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// A XAML markup extension that lists the members of an enum for a list to bind to, each with
    /// its caption in the user's language: the text of its LocalizationKey attribute, else its
    /// Description, else its name. Derived extensions may leave members out.
    /// </summary>
    public class MultilangEnumerationExtension : MarkupExtension
    {
        private Type _enumType;

        public MultilangEnumerationExtension(Type enumType)
        {
            EnumType = enumType;
        }

        public Type EnumType
        {
            get { return _enumType; }
            private set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                var enumType = Nullable.GetUnderlyingType(value) ?? value;
                if (!enumType.IsEnum)
                {
                    throw new ArgumentException("Type must be an enum.", nameof(value));
                }
                _enumType = enumType;
            }
        }

        /// <summary>
        /// Every member of the enum in declaration order, with its caption.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Enum.GetValues(EnumType)
                .Cast<object>()
                .Select(value => new EnumerationMember { Value = value, Description = GetMultilanguageString(value) })
                .ToArray();
        }

        /// <summary>
        /// The caption of an enum member in the user's language.
        /// </summary>
        public static string GetMultilanguageString(object enumValue)
        {
            if (enumValue == null)
            {
                return string.Empty;
            }
            var name = enumValue.ToString();
            var field = enumValue.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                return name;
            }
            var key = field.GetCustomAttribute<LocalizationKeyAttribute>();
            if (key != null)
            {
                return Localization.GetString(key.Key, key.DefaultText);
            }
            var description = field.GetCustomAttribute<DescriptionAttribute>();
            return description != null ? description.Description : name;
        }

        /// <summary>
        /// One member of the listed enum as the list shows it: the value and its caption.
        /// </summary>
        public class EnumerationMember
        {
            public object Value { get; set; }

            public string Description { get; set; }

            public override string ToString()
            {
                return Description ?? Value?.ToString() ?? string.Empty;
            }
        }
    }
}

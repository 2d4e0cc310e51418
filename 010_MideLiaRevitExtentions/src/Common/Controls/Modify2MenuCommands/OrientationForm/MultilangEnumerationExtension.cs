using System;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;

namespace MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    /// <summary>
    /// A XAML markup extension that lists the members of an enum for a list control to bind to:
    /// each member with its caption in the user's language, taken from the member's Localized
    /// attribute (its name when it has none). Derived extensions may list fewer members.
    /// </summary>
    public class MultilangEnumerationExtension : MarkupExtension
    {
        private Type _enumType;

        public MultilangEnumerationExtension(Type enumType)
        {
            EnumType = enumType ?? throw new ArgumentNullException(nameof(enumType));
        }

        public Type EnumType
        {
            get => _enumType;
            private set
            {
                var enumType = Nullable.GetUnderlyingType(value) ?? value;
                if (!enumType.IsEnum)
                {
                    throw new ArgumentException("Type must be an Enum.", nameof(value));
                }

                _enumType = enumType;
            }
        }

        /// <summary>
        /// Every member of the enum, in declaration order, with its caption.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Enum.GetValues(EnumType)
                .Cast<object>()
                .Select(enumValue => new EnumerationMember { Value = enumValue, Description = GetMultilanguageString(enumValue) })
                .ToArray();
        }

        /// <summary>
        /// The caption of an enum member: the text of its Localized attribute in the user's
        /// language, or the member's name when it has no such attribute.
        /// </summary>
        protected string GetMultilanguageString(object enumValue)
        {
            if (enumValue == null)
            {
                return string.Empty;
            }

            var name = enumValue.ToString();
            var field = enumValue.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static);
            var localized = field?.GetCustomAttributes(typeof(LocalizedAttribute), false).OfType<LocalizedAttribute>().FirstOrDefault();
            return localized != null ? localized.Text : name;
        }

        /// <summary>
        /// One listed enum member: its value and caption.
        /// </summary>
        public class EnumerationMember
        {
            public string Description { get; set; }

            public object Value { get; set; }

            public override string ToString()
            {
                return Description ?? Value?.ToString() ?? string.Empty;
            }
        }
    }
}

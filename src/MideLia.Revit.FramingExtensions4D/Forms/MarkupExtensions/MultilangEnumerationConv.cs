using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    /// <summary>
    /// The caption of an enum member in the user's language, for the rule parameters that offer an
    /// enum's members as choices; the same caption the enum lists of the dialogs show.
    /// </summary>
    public static class MultilangEnumerationConv
    {
        public static string GetMultilanguageString(object enumValue)
        {
            return MultilangEnumerationExtension.GetMultilanguageString(enumValue);
        }
    }
}

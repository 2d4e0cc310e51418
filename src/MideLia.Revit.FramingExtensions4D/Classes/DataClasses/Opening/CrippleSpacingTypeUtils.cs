using Ac.Mui;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Captions of the cripple spacing types shown in the opening settings.
    /// </summary>
    public static class CrippleSpacingTypeUtils
    {
        /// <summary>
        /// The localized caption (key "globalCaption" + the type's name), with the English text as
        /// the default.
        /// </summary>
        public static string GetCaption(CrippleSpacingType spacingType)
        {
            string text;
            switch (spacingType)
            {
                case CrippleSpacingType.Centered:
                    text = "Centered";
                    break;
                case CrippleSpacingType.FromStart:
                    text = "From Start";
                    break;
                case CrippleSpacingType.FromEnd:
                    text = "From End";
                    break;
                case CrippleSpacingType.OffsetFromStart:
                    text = "Offset From Start";
                    break;
                case CrippleSpacingType.MaxSpacing:
                    text = "Maximal Spacing";
                    break;
                case CrippleSpacingType.CenteredMaxSpacing:
                    text = "Centered, Maximal Spacing";
                    break;
                default:
                    text = "Centered Cripple";
                    break;
            }
            return Localization.GetString("globalCaption" + spacingType, text);
        }
    }
}

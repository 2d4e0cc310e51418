/*
 * Nail layout along sheathing: default, an extra nail at the end, or keeping the maximal spacing.
 * Captions are localized with English fallbacks.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SheatNailingLayoutType
    {
        [LocalizationKey("globalCaptionDefault", "Default")]
        Default = 0,
        [LocalizationKey("globalCaptionAddEndNail", "Add Nail on End")]
        AddEndNail = 1,
        [LocalizationKey("globalCaptionMaximalSpacing", "Maximal Spacing")]
        KeepMaximumSpacing = 2
    }
}

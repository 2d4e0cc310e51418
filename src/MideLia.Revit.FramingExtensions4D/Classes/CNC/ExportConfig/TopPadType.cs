/*
 * Top pad variants for CNC export configuration, each with a localization key and a fallback
 * caption.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum TopPadType
    {
        [LocalizationKey("globalCaptionUG", "OG")]
        OG = 0,
        [LocalizationKey("globalCaptionLS", "LS")]
        LS = 1
    }
}

/*
 * How sheathing is nailed: not at all, completely, or only along its contour. None is the zero
 * default.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SheatNailingType
    {
        [LocalizationKey("globalCaptionNone", "None")]
        None = 0,
        [LocalizationKey("globalCaptionComlete", "Complete")]
        Complete = 1,
        [LocalizationKey("globalCaptionContour", "Contour")]
        SheatContour = 2
    }
}

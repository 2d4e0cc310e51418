/*
 * Selects how a frame's area is measured: the whole outline, the outline minus openings, or
 * maximal length times maximal height. Each value carries a localization key and an English
 * fallback caption.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public enum FrameAreaCalculationType
    {
        [LocalizationKey("globalCaptionFramingAreaIncludingOpenings", "Framing Area including Openings")]
        AreaIncludingOpenings = 0,
        [LocalizationKey("globalCaptionFramingAreaExcludingOpenings", "Framing Area minus area of Openings")]
        AreaExcludingOpenings = 1,
        [LocalizationKey("globalCaptionFramingAreaLengthByHeight", "Maximal Length x Maximal Height")]
        AreaByLengthAndHeight = 2
    }
}

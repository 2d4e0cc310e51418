/*
 * How the right side is turned: not at all, rotated, flipped, or explicitly not rotated. Each
 * value has a localization key and a fallback caption.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D
{
    public enum RightSideRotateType
    {
        [LocalizationKey("globalCaptionNone", "None")]
        None = 0,
        [LocalizationKey("globalCaptionRotate", "Rotate")]
        Rotate = 1,
        [LocalizationKey("globalCaptionFlip", "Flip")]
        Flip = 2,
        [LocalizationKey("globalCaptionDoNotRotate", "Do Not Rotate")]
        DoNotRotate = 3
    }
}

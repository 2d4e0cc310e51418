/*
 * Spacing rules for a layout: fixed number with fixed spacing, maximal spacing, fixed number,
 * fixed number relative to length, and fixed spacing. The values run 0 to 4 in that order, so
 * fixednumber is 2 here but 0 in FixedNumberValue.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum LayoutRule
    {
        [LocalizationKey("globalCaptionFixedNumberFixedSpacing", "Fixed Number & Fixed Spacing")]
        fixednumberAndfixeddistance,
        [LocalizationKey("labelFixedMaximalSpacing", "Maximal Spacing")]
        fixedmaxdistance,
        [LocalizationKey("labelFixedNumber", "Fixed Number")]
        fixednumber,
        [LocalizationKey("labelFixedNumberAndRelativeToLength", "Fixed Number & Relative to Length")]
        FixedNumberAndRelativeToLength,
        [LocalizationKey("labelFixedSpacing", "Fixed Spacing")]
        FixedSpacing,
    }
}

/*
 * Selects a fixed-number variant: plain, end, start, or start and end, each with a LocalizationKey
 * caption. Here fixednumber is 0, while LayoutRule.fixednumber is 2.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum FixedNumberValue
    {
        [LocalizationKey("labelFixedNumber", "Fixed Number")]
        fixednumber,
        [LocalizationKey("labelEndFixedNumber", "End Fixed Number")]
        endfixednumber,
        [LocalizationKey("labelStartFixedNumber", "Start Fixed Number")]
        startfixednumber,
        [LocalizationKey("labelStartAndEndFixedNumbers", "Start&End Fixed Numbers")]
        endandatartfixednumber,
    }
}

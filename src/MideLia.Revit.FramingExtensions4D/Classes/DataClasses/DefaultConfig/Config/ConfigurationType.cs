/*
 * Frame configuration kinds, each tagged with a LocalizationKeyAttribute holding a key and default
 * caption shown to the user.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public enum ConfigurationType
    {
        [LocalizationKeyAttribute("enumFrameLayerTypeFrame","Frame")] Wood,
        [LocalizationKeyAttribute("enumValueSteelFrame","Steel Frame")] Steel,
        [LocalizationKeyAttribute("enumWoodLog","Wood Log")] WoodLog,
        [LocalizationKeyAttribute("enumFrameLayerTypeNailer","Vertical Nailer")] WoodNailer,
        [LocalizationKeyAttribute("enumFrameLayerTypeSiding","Horizontal Siding")] Siding,
        [LocalizationKeyAttribute("enumFrameLayerTypeBatting","Batten")] Batting,
        /// <summary>
        /// NONE sits between other members rather than at the end, so its value is 6 and
        /// SecondaryFrame and VerticalSiding follow as 7 and 8.
        /// </summary>
        [LocalizationKeyAttribute("enumValueInvalid","-- None --")] NONE,
        [LocalizationKeyAttribute("enumFrameLayerTypeSecondaryFrame","Secondary Frame")] SecondaryFrame,
        [LocalizationKeyAttribute("enumFrameLayerTypeVerticalSiding","Vertical Siding")] VerticalSiding
    }
}

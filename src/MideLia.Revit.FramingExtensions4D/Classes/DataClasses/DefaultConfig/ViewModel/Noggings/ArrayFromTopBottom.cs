/*
 * Start points for nogging arrays, each tagged with a LocalizationKey key and default caption;
 * None is value 0 and the default.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum ArrayFromTopBottom
    {
        [LocalizationKey("globalCaptionNone", "None")]
        None,
        [LocalizationKey("globalCaptioArrayFromBottom", "Array from Bottom")]
        FromBottom,
        [LocalizationKey("globalCaptionArrayFromTop", "Array from Top")]
        FromTop,
        [LocalizationKey("globalCaptionFromBaseStart", "From Base Start")]
        FromHigherElementInPairFromBottom,
        [LocalizationKey("globalCaptionFromEnd", "From End End")]
        FromHigherElementInPairFromTop,
        /// <summary>
        /// FromMiddle is last at value 5, so appending new members after it keeps earlier values
        /// unchanged.
        /// </summary>
        [LocalizationKey("globalCaptionArrayFromCenterOfFrame", "Array from Center of Frame")]
        FromMiddle
    }
}

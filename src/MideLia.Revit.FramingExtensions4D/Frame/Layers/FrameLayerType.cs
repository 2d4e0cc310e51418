/*
 * Kinds of layer that framing works with, each given a LocalizationKey and English caption.
 * Several captions differ from the member names: Sheeting appears as "Sheathing", Sheeting2 as
 * "Sheathing II" and Batting as "Batten".
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Frame.Layers
{
    public enum FrameLayerType
    {
        /// <summary>
        /// INVALID is 0 and so the default value of the type, yet its caption reads "All Layers". A
        /// zero value therefore shows in any captioned list as every layer.
        /// </summary>
        [LocalizationKey("enumFrameLayerTypeInvalid", "All Layers")]
        INVALID = 0,
        [LocalizationKey("enumFrameLayerTypeFrame", "Frame")]
        Frame,
        [LocalizationKey("enumFrameLayerTypeSheeting", "Sheathing")]
        Sheeting,
        /// <summary>
        /// Nailer and Siding are captioned as the vertical and horizontal variants. VerticalSiding
        /// is a separate member, at 8.
        /// </summary>
        [LocalizationKey("enumFrameLayerTypeNailer", "Vertical Nailer")]
        Nailer,
        [LocalizationKey("enumFrameLayerTypeSiding", "Horizontal Siding")]
        Siding,
        [LocalizationKey("enumFrameLayerTypeWood", "Wood Log")]
        WoodLog,
        [LocalizationKey("enumFrameLayerTypeBatting", "Batten")]
        Batting,
        [LocalizationKey("enumFrameLayerTypeSecondaryFrame", "Secondary Frame")]
        SecondaryFrame,
        [LocalizationKey("enumFrameLayerTypeVerticalSiding", "Vertical Siding")]
        VerticalSiding,
        [LocalizationKey("enumFrameLayerTypeSheeting2", "Sheathing II")]
        Sheeting2,
        /// <summary>
        /// Paneling is 10, and None and Free follow it at 11 and 12.
        /// </summary>
        [LocalizationKey("enumFrameLayerTypePaneling", "Paneling")]
        Paneling,
        /// <summary>
        /// A layer given no framing kind; appended so earlier values stay unchanged.
        /// </summary>
        [LocalizationKey("enumFrameLayerTypeNone", "None")]
        None,
        /// <summary>
        /// A layer framed freely, outside the wall's layer joins.
        /// </summary>
        [LocalizationKey("enumFrameLayerTypeFree", "Free")]
        Free,

    }
}

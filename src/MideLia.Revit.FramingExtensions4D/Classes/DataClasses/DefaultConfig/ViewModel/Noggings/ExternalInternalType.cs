/*
 * Nogging orientation by host normal or vertically, plus ObsoleteOldNoggings, each tagged with a
 * LocalizationKey caption.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum ExternalInternalType
    {
        [LocalizationKey("sdfasdf", "Diagonal")]
        ByHostNormal,
        [LocalizationKey("sdfasdf", "Vertical")]
        Vertically,
        [LocalizationKey("sdfasdf", "as Previous")]
        ObsoleteOldNoggings
    }
}

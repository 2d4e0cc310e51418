/*
 * Where an array nogging sits on its layer, center, top or bottom; OnLayerCenter is value 0 and
 * the default.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum ArrayNoggingOffsetType
    {
        [Localized("globalCaptionArrayNoggingOffsetTypeCenter", "Center")]OnLayerCenter,
        [Localized("globalCaptionArrayNoggingOffsetTypeTop", "Top")]OnLayerTop,
        [Localized("globalCaptionArrayNoggingOffsetTypeBottom", "Bottom")]OnLayerBottom
    }
}

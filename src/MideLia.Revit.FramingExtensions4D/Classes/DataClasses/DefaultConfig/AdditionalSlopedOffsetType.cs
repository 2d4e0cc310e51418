/*
 * Extra offset choice for sloped elements, none, half depth or full depth, each tagged with a
 * Localized key and default caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum AdditionalSlopedOffsetType
    {
        [Localized("globalCaptionNone", "None")] None,
        [Localized("globalCaptionAdditionalSlopedOffsetTypeHalfDepth", "Add half Depth")] HalfDepth,
        [Localized("globalCaptionOffsetAdditionalSlopedOffsetTypeFullDepth", "Add Depth")] FullDepth,
    }
}

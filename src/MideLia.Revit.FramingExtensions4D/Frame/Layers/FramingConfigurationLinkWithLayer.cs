/*
 * Marks a framing configuration's link to a layer as Fixed (0, the default) or Variable (1).
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Frame.Layers
{
    public enum FramingConfigurationLinkWithLayer
    {
        [LocalizationKey("globalCaptionFixed", "Fixed")]
        Fixed,
        [LocalizationKey("globalCaptionVariable", "Variable")]
        Variable
    }
}

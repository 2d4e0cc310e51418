/*
 * Vertical justification choices for beams, each tagged with a LocalizationKeyAttribute key and
 * default caption; Top is value 0 and the default.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum BeamZJustification
    {
        [LocalizationKeyAttribute("globalCaptionTop", "Top")] Top,
        [LocalizationKeyAttribute("globalCaptionCenter", "Center")] Center,
        [LocalizationKeyAttribute("globalCaptionOrigin", "Origin")] Origin,
        [LocalizationKeyAttribute("globalCaptionBottom", "Bottom")] Bottom,
    }
}

using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Side of an element a layout marking is placed on.
    /// </summary>
    public enum LayoutMarkingSideEnum
    {
        // The CNC export (MideLia.CncWood, BtlxCutsManager.GetTextReferenceSide) also places markings on the
        // element's top and bottom sides.
        [LocalizationKey("globalCaptionTop", "Top")]
        Top = 4,
        [LocalizationKey("globalCaptionBottom", "Bottom")]
        Bottom = 5,
        [LocalizationKey("globalCaptionLeft", "Left")]
        Left = 0,
        [LocalizationKey("globalCaptionRight", "Right")]
        Right = 1,
        [LocalizationKey("globalCaptionInner", "Inner")]
        Inner = 2,
        [LocalizationKey("globalCaptionOuter", "Outer")]
        Outer = 3
    }
}

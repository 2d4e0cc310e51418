/*
 * Where text is placed along an element: at the start, at the end, at both ends, or at the center.
 * Start is zero and is therefore the default for an unset field. Captions are localized with
 * English fallbacks.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public enum TextPositioningType
    {
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionStart", "Start")]
        Start = 0,
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionEnd", "End")]
        End = 1,
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionBoth", "Both Ends")]
        Both = 2,
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionCenter", "Center")]
        Center = 3
    }
}

/*
 * Holds the first four LayoutDirection members with the same names, keys and order. A numeric cast
 * between the two enums therefore keeps its meaning from Center (0) to StartEnd (3).
 */
using MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum LayoutDirectionSimple
    {
        [Localized("globalCaptionCenter", "Center")]
        Center,
        [Localized("globalCaptionEnd", "End")]
        End,
        [Localized("globalCaptionStart", "Start")]
        Start,
        [Localized("globalCaptionStartEndenum", "Start End")]
        StartEnd
    }
}

/*
 * Two trimming operation kinds, PSG and PAF. Each is shown through a localized caption that falls
 * back to its own name.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum TrimmingOperationType
    {
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionPSG", "PSG")]
        PSG = 0,
        [MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionPAF", "PAF")]
        PAF = 1
    }
}

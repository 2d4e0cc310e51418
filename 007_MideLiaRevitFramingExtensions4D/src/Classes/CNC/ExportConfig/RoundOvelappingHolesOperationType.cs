using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Operation types for round overlapping holes on export.
    /// </summary>
    public enum RoundOvelappingHolesOperationType
    {
        [LocalizationKey("globalCaptionKB", "KB")]
        KB = 0,
        [LocalizationKey("globalCaptionMP", "MP")]
        MP = 1
    }
}

using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Operation types for round overlapping holes on export.
    /// </summary>
    public enum RoundOvelappingHolesOperationType
    {
        /// <summary>
        /// Holes made only of arcs are drilled one by one, each from its centre (as the CNC export
        /// does for this setting).
        /// </summary>
        [LocalizationKey("globalCaptionPK", "PK")]
        PK = 2,
        [LocalizationKey("globalCaptionKB", "KB")]
        KB = 0,
        [LocalizationKey("globalCaptionMP", "MP")]
        MP = 1
    }
}

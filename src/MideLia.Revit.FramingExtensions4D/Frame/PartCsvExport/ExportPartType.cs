/*
 * Part categories for CSV export: plaster, OSB, three kinds of insulation, nails and tape, each
 * with a LocalizationKey caption. INVALID is 0, the default value, and is captioned "-- None --".
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Frame.PartCsvExport
{
    public enum ExportPartType
    {
        [LocalizationKey("globalCaptionNone", "-- None --")]
        INVALID = 0,
        [LocalizationKey("globalCaptionPlaster", "Plaster")]
        Plaster,
        [LocalizationKey("globalCaptionOSB", "OSB")]
        OSB,
        [LocalizationKey("globalCaptionInnerInsulation", "Inner Insulation")]
        InnerInsulation,
        [LocalizationKey("globalCaptionCoreInsulation", "Core Insulation")]
        CoreInsulation,
        [LocalizationKey("globalCaptionOuterInsulation", "Outer Insulation")]
        OuterInsulation,
        [LocalizationKey("globalCaptionNails", "Nails")]
        Nails,
        [LocalizationKey("globalCaptionTape", "Tape")]
        Tape,
    }
}

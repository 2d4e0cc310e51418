/*
 * Ways an offset is calculated, with explicit values fixed from 0 to 3.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum OffsetType
    {
        /// <summary>
        /// Invalid is 0 and therefore the default value; it carries no Localized caption, unlike
        /// the other three.
        /// </summary>
        Invalid=0,
        [Localized("globalCaptionOffsetCalculationTypeBySlope", "by Slope")]BySlope=1,
        [Localized("globalCaptionOffsetCalculationTypeByVertically", "Vertically")]Vertically=2,
        [Localized("globalCaptionOffsetCalculationTypeByHorizontally", "Horizontally")]Horizontally=3
    }
}

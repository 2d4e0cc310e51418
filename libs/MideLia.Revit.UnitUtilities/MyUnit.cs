using System;
using Autodesk.Revit.DB;

namespace MideLia.Revit.UnitUtilities
{
    /// <summary>
    /// Converts values from the host's internal units (feet, radians) to display units, rounded
    /// for writing into files and reports.
    /// </summary>
    public static class MyUnit
    {
        /// <summary>Decimal places kept when rounding without a given precision.</summary>
        public const int DefaultDigits = 2;

        /// <summary>
        /// The value in the given display unit (e.g. millimetres, decimal degrees). With rounding
        /// it keeps DefaultDigits decimals; with toWholeNumber as well it is rounded to a whole
        /// number. Midpoints round away from zero.
        /// </summary>
        public static double ConvertFromApiWithRounding(double value, DisplayUnitType displayUnit, UnitType unitType,
            Document doc, bool rounding = true, bool toWholeNumber = false)
        {
            var converted = UnitUtils.ConvertFromInternalUnits(value, displayUnit);
            if (!rounding)
                return converted;
            return Math.Round(converted, toWholeNumber ? 0 : DefaultDigits, MidpointRounding.AwayFromZero);
        }

        /// <summary>The value in the given display unit, rounded to the given number of decimals (DefaultDigits when not given).</summary>
        public static double ConvertFromApiWithRoundingSpecified(double value, DisplayUnitType displayUnit, UnitType unitType,
            Document doc, int digits = DefaultDigits)
        {
            var converted = UnitUtils.ConvertFromInternalUnits(value, displayUnit);
            return Math.Round(converted, Math.Max(0, Math.Min(15, digits)), MidpointRounding.AwayFromZero);
        }
    }
}

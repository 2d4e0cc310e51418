// Stands in for the host's API (Autodesk.Revit.DB.UnitType, DisplayUnitType, DisplayUnit, UnitUtils, Units,
// FormatOptions): unit conversion from the internal units (feet, radians).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum UnitType
    {
        UT_Undefined = -2,
        UT_Custom = -1,
        UT_Length = 0,
        UT_Area = 1,
        UT_Volume = 2,
        UT_Angle = 3,
        UT_Number = 4,
    }

    public enum DisplayUnitType
    {
        DUT_UNDEFINED = -2,
        DUT_CUSTOM = -1,
        DUT_METERS = 0,
        DUT_CENTIMETERS = 1,
        DUT_MILLIMETERS = 2,
        DUT_DECIMAL_FEET = 3,
        DUT_DECIMAL_INCHES = 5,
        DUT_DECIMAL_DEGREES = 14,
        DUT_GENERAL = 15,
        DUT_RADIANS = 100,
    }

    public enum DisplayUnit
    {
        IMPERIAL = 1,
        METRIC = 2,
    }

    public static class UnitUtils
    {
        // Internal units per display unit: how many display units one internal unit is.
        private static double Factor(DisplayUnitType unit)
        {
            switch (unit)
            {
                case DisplayUnitType.DUT_METERS: return 0.3048;
                case DisplayUnitType.DUT_CENTIMETERS: return 30.48;
                case DisplayUnitType.DUT_MILLIMETERS: return 304.8;
                case DisplayUnitType.DUT_DECIMAL_FEET: return 1.0;
                case DisplayUnitType.DUT_DECIMAL_INCHES: return 12.0;
                case DisplayUnitType.DUT_DECIMAL_DEGREES: return 180.0 / Math.PI;
                case DisplayUnitType.DUT_GENERAL:
                case DisplayUnitType.DUT_RADIANS: return 1.0;
                default: throw new Exceptions.ArgumentException("Unsupported display unit " + unit + ".");
            }
        }

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit)
        {
            return value * Factor(displayUnit);
        }

        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit)
        {
            return value / Factor(displayUnit);
        }
    }

    public class FormatOptions
    {
        public FormatOptions(DisplayUnitType displayUnits)
        {
            DisplayUnits = displayUnits;
        }

        public DisplayUnitType DisplayUnits { get; set; }
    }

    public class Units
    {
        private readonly Dictionary<UnitType, FormatOptions> _options = new Dictionary<UnitType, FormatOptions>();

        public Units(UnitSystem unitSystem)
        {
            var metric = unitSystem == UnitSystem.Metric;
            _options[UnitType.UT_Length] = new FormatOptions(metric ? DisplayUnitType.DUT_MILLIMETERS : DisplayUnitType.DUT_DECIMAL_FEET);
            _options[UnitType.UT_Angle] = new FormatOptions(DisplayUnitType.DUT_DECIMAL_DEGREES);
            _options[UnitType.UT_Number] = new FormatOptions(DisplayUnitType.DUT_GENERAL);
        }

        public FormatOptions GetFormatOptions(UnitType unitType)
        {
            // Area, volume and other unit types get a fresh general format here, while the host
            // keeps format options with display units of their own for each of them.
            return _options.TryGetValue(unitType, out var options) ? options : new FormatOptions(DisplayUnitType.DUT_GENERAL);
        }
    }

    public enum UnitSystem
    {
        Imperial = 0,
        Metric = 1,
    }
}

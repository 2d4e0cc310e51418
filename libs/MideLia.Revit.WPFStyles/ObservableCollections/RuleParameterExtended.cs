using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using MideLia.ElementExtentions.StorageClasses;

namespace MideLia.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// One row of a settings grid: a named value kept as text (ValueString), with its caption,
    /// group, visibility, read-only state, the data type that picks the editor, an optional list
    /// of choices (KeyValues, the key is the stored value) and an optional check of new text.
    /// Lengths and angles are shown in the document's units: feet and inches (fractions of an
    /// inch down to 1/256) for imperial documents, millimetres for metric ones, degrees for
    /// angles; the model keeps feet and radians.
    /// </summary>
    public class RuleParameterExtended : INotifyPropertyChanged
    {
        private const double MillimetresPerFoot = 304.8;
        private const int InchDenominator = 256;

        private string _name;
        private string _caption;
        private string _valueString;
        private string _group;
        private bool _isVisible = true;
        private bool _readOnly;
        private string _toolTipDescription;
        private object _valueObject;
        private string _objectDisplayName;
        private bool _separator;
        private Type _dataType = typeof(string);

        public RuleParameterExtended()
        {
        }

        /// <summary>
        /// A length or angle parameter whose value (feet or radians) is shown in the document's
        /// units. lengthFormat is a number format (e.g. "0.0") for the shown value; empty for the
        /// document's usual form (feet and inch fractions, or millimetres).
        /// </summary>
        public RuleParameterExtended(Document doc, string name, string caption, UnitType unitType, double value,
            string lengthFormat, bool isVisible, bool readOnly = false, string toolTipDescription = "")
        {
            _name = name;
            _caption = caption;
            _isVisible = isVisible;
            _readOnly = readOnly;
            _toolTipDescription = toolTipDescription;
            _dataType = typeof(double);
            _valueString = string.IsNullOrEmpty(lengthFormat)
                ? FormatDouble(doc, unitType, value, true)
                : ToDisplayUnits(doc, unitType, value).ToString(lengthFormat, CultureInfo.InvariantCulture);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The key the value is read back by.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        /// <summary>
        /// The text shown beside the value.
        /// </summary>
        public string Caption
        {
            get { return _caption; }
            set { Set(ref _caption, value); }
        }

        /// <summary>
        /// The value as text. A new text that the ValidationCallback refuses is not taken.
        /// </summary>
        public string ValueString
        {
            get { return _valueString; }
            set
            {
                if (ValidationCallback != null && !ValidationCallback(value))
                {
                    // The editor shows the old value again.
                    OnPropertyChanged(nameof(ValueString));
                    return;
                }
                Set(ref _valueString, value);
            }
        }

        /// <summary>
        /// The group the row is shown in.
        /// </summary>
        public string Group
        {
            get { return _group; }
            set { Set(ref _group, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { Set(ref _isVisible, value); }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { Set(ref _readOnly, value); }
        }

        public string ToolTipDescription
        {
            get { return _toolTipDescription; }
            set { Set(ref _toolTipDescription, value); }
        }

        /// <summary>
        /// A value that is not text, e.g. a nested list of parameters shown inside this row.
        /// </summary>
        public object ValueObject
        {
            get { return _valueObject; }
            set { Set(ref _valueObject, value); }
        }

        /// <summary>
        /// The name of the template the value is shown with, when it is not the one of its type.
        /// </summary>
        public string ObjectDisplayName
        {
            get { return _objectDisplayName; }
            set { Set(ref _objectDisplayName, value); }
        }

        /// <summary>
        /// True for a row that only separates the rows above and below it.
        /// </summary>
        public bool Separtator
        {
            get { return _separator; }
            set { Set(ref _separator, value); }
        }

        /// <summary>
        /// The type of the value; it picks the editor (check box, number box, text box, list).
        /// </summary>
        public Type DataType
        {
            get { return _dataType; }
        }

        /// <summary>
        /// The choices of a list value: the key is stored in ValueString, the value is shown.
        /// </summary>
        public List<KeyValue> KeyValues { get; } = new List<KeyValue>();

        /// <summary>
        /// Checks a new value text; returns false to refuse it.
        /// </summary>
        public Func<string, bool> ValidationCallback { get; set; }

        public void SetDataType(Type dataType)
        {
            _dataType = dataType ?? typeof(string);
            OnPropertyChanged(nameof(DataType));
        }

        /// <summary>
        /// Adds a choice; a key that is there already gets the new caption.
        /// </summary>
        public void AddKeyValue(string key, string value)
        {
            AddKeyValue(key, value, string.Empty);
        }

        public void AddKeyValue(string key, string value, string description)
        {
            var existing = KeyValues.Find(k => k.Key == key);
            if (existing != null)
            {
                existing.Value = value;
                existing.Description = description;
            }
            else
            {
                KeyValues.Add(new KeyValue(key, value, description));
            }
            OnPropertyChanged(nameof(KeyValues));
        }

        public string GetValueString()
        {
            return _valueString ?? string.Empty;
        }

        /// <summary>
        /// True for "true" (any case) and "1"; false for anything else.
        /// </summary>
        public bool GetValueBoolean()
        {
            var text = (_valueString ?? string.Empty).Trim();
            bool result;
            if (bool.TryParse(text, out result))
            {
                return result;
            }
            return text == "1";
        }

        /// <summary>
        /// The whole number in ValueString, or defaultValue when it holds none.
        /// </summary>
        public int GetValueInteger(int defaultValue = 0)
        {
            int result;
            if (int.TryParse((_valueString ?? string.Empty).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result)
                || int.TryParse((_valueString ?? string.Empty).Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out result))
            {
                return result;
            }
            return defaultValue;
        }

        /// <summary>
        /// Reads ValueString as a length (feet) or angle (radians) written in the document's
        /// units, plain or with feet-inch fractions; defaultValue when it can't be read.
        /// </summary>
        public double GetValueDoubleFromDoubleOfFractional(Document doc, UnitType unitType, double defaultValue)
        {
            double value;
            return TryParseDouble(doc, unitType, _valueString, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Writes a length (feet) or angle (radians) into ValueString in the document's units;
        /// with fractional set, imperial lengths are written as feet and inch fractions, else as
        /// decimal feet.
        /// </summary>
        public void SetValueDouble(Document doc, UnitType unitType, double value, bool fractional)
        {
            _dataType = typeof(double);
            ValueString = FormatDouble(doc, unitType, value, fractional);
        }

        /// <summary>
        /// A yes/no row.
        /// </summary>
        public static RuleParameterExtended CreateBooleanParameter(string name, string caption, bool value, bool isVisible = true,
            string toolTipDescription = null, bool readOnly = false)
        {
            var parameter = new RuleParameterExtended
            {
                Name = name,
                Caption = caption,
                ValueString = value.ToString(),
                IsVisible = isVisible,
                ToolTipDescription = toolTipDescription,
                ReadOnly = readOnly
            };
            parameter.SetDataType(typeof(bool));
            return parameter;
        }

        /// <summary>
        /// A whole-number row.
        /// </summary>
        public static RuleParameterExtended CreateIntParameter(string name, string caption, int value, bool isVisible,
            string toolTipDescription = null, bool readOnly = false)
        {
            var parameter = new RuleParameterExtended
            {
                Name = name,
                Caption = caption,
                ValueString = value.ToString(CultureInfo.InvariantCulture),
                IsVisible = isVisible,
                ToolTipDescription = toolTipDescription,
                ReadOnly = readOnly
            };
            parameter.SetDataType(typeof(int));
            return parameter;
        }

        /// <summary>
        /// Reads a number as written by people: a plain number (decimal point or comma), a
        /// fraction ("1/2", "3 1/4"), or feet and inches ("1' 6 1/2\"", "6\""), or metric with a
        /// unit ("450 mm", "45 cm", "0.45 m"), or degrees ("45°", as angles are written). The
        /// result is in the unit of a plain number of the same text: feet for feet-inch text,
        /// millimetres for metric text.
        /// </summary>
        internal static bool TryParseNumber(string text, out double value)
        {
            value = 0;
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            var t = text.Trim().ToLowerInvariant().TrimEnd('°').TrimEnd();
            var metric = Regex.Match(t, @"^(-?[0-9]+(?:[.,][0-9]+)?)\s*(mm|cm|m)$");
            if (metric.Success)
            {
                var number = ParsePlain(metric.Groups[1].Value);
                var unit = metric.Groups[2].Value;
                value = unit == "mm" ? number : unit == "cm" ? number * 10 : number * 1000;
                return true;
            }
            var imperial = Regex.Match(t, "^(-)?\\s*(?:([0-9]+(?:[.,][0-9]+)?)\\s*')?\\s*-?\\s*(?:([0-9]+(?:[.,][0-9]+)?)?\\s*(?:([0-9]+)\\s*/\\s*([0-9]+))?\\s*\")?$");
            if (imperial.Success && (t.Contains("'") || t.Contains("\"")))
            {
                double feet = imperial.Groups[2].Success ? ParsePlain(imperial.Groups[2].Value) : 0;
                double inches = imperial.Groups[3].Success ? ParsePlain(imperial.Groups[3].Value) : 0;
                if (imperial.Groups[4].Success)
                {
                    var denominator = double.Parse(imperial.Groups[5].Value, CultureInfo.InvariantCulture);
                    if (denominator == 0)
                    {
                        return false;
                    }
                    inches += double.Parse(imperial.Groups[4].Value, CultureInfo.InvariantCulture) / denominator;
                }
                value = feet + inches / 12.0;
                if (imperial.Groups[1].Success)
                {
                    value = -value;
                }
                return true;
            }
            var fraction = Regex.Match(t, @"^(-)?\s*(?:([0-9]+)\s+)?([0-9]+)\s*/\s*([0-9]+)$");
            if (fraction.Success)
            {
                var denominator = double.Parse(fraction.Groups[4].Value, CultureInfo.InvariantCulture);
                if (denominator == 0)
                {
                    return false;
                }
                value = (fraction.Groups[2].Success ? double.Parse(fraction.Groups[2].Value, CultureInfo.InvariantCulture) : 0)
                    + double.Parse(fraction.Groups[3].Value, CultureInfo.InvariantCulture) / denominator;
                if (fraction.Groups[1].Success)
                {
                    value = -value;
                }
                return true;
            }
            if (Regex.IsMatch(t, @"^-?[0-9]*(?:[.,][0-9]+)?$") && Regex.IsMatch(t, "[0-9]"))
            {
                value = ParsePlain(t);
                return true;
            }
            return false;
        }

        private static double ParsePlain(string text)
        {
            return double.Parse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static bool IsImperial(Document doc)
        {
            return doc != null && doc.DisplayUnitSystem == DisplayUnit.IMPERIAL;
        }

        private static bool TryParseDouble(Document doc, UnitType unitType, string text, out double value)
        {
            value = 0;
            double number;
            if (!TryParseNumber(text, out number))
            {
                return false;
            }
            if (unitType == UnitType.UT_Angle)
            {
                value = number * Math.PI / 180.0;
                return true;
            }
            if (unitType != UnitType.UT_Length)
            {
                value = number;
                return true;
            }
            var t = text.Trim().ToLowerInvariant();
            if (t.Contains("'") || t.Contains("\""))
            {
                value = number;
            }
            else if (t.EndsWith("m", StringComparison.Ordinal))
            {
                value = number / MillimetresPerFoot;
            }
            else
            {
                // A plain number is in the display unit: feet for imperial, millimetres for metric.
                value = IsImperial(doc) ? number : number / MillimetresPerFoot;
            }
            return true;
        }

        private static double ToDisplayUnits(Document doc, UnitType unitType, double value)
        {
            if (unitType == UnitType.UT_Angle)
            {
                return value * 180.0 / Math.PI;
            }
            if (unitType == UnitType.UT_Length && !IsImperial(doc))
            {
                return value * MillimetresPerFoot;
            }
            return value;
        }

        private static string FormatDouble(Document doc, UnitType unitType, double value, bool fractional)
        {
            if (unitType == UnitType.UT_Angle)
            {
                return Math.Round(value * 180.0 / Math.PI, 6).ToString("0.######", CultureInfo.InvariantCulture) + "°";
            }
            if (unitType != UnitType.UT_Length)
            {
                return value.ToString("0.######", CultureInfo.InvariantCulture);
            }
            if (!IsImperial(doc))
            {
                return Math.Round(value * MillimetresPerFoot, 3).ToString("0.###", CultureInfo.InvariantCulture);
            }
            if (!fractional)
            {
                return Math.Round(value, 6).ToString("0.######", CultureInfo.InvariantCulture);
            }
            var sign = value < 0 ? "-" : string.Empty;
            long steps = (long)Math.Round(Math.Abs(value) * 12.0 * InchDenominator);
            long feet = steps / (12L * InchDenominator);
            long restSteps = steps % (12L * InchDenominator);
            long inches = restSteps / InchDenominator;
            long numerator = restSteps % InchDenominator;
            long denominator = InchDenominator;
            while (numerator != 0 && numerator % 2 == 0)
            {
                numerator /= 2;
                denominator /= 2;
            }
            var inchText = numerator == 0
                ? inches.ToString(CultureInfo.InvariantCulture)
                : (inches > 0 ? inches + " " : string.Empty) + numerator + "/" + denominator;
            return feet > 0
                ? sign + feet + "' " + inchText + "\""
                : sign + inchText + "\"";
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}

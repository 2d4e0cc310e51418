// Stands in for the host's API (Autodesk.Revit.DB.Parameter): a value stored on an element, by name or built-in id.
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public class Parameter
    {
        private object _value;
        private readonly Func<object> _computed;
        private readonly Action<object> _assign;

        /// <summary>A stored value, or one computed from the element (read-only unless it can be assigned back).</summary>
        internal Parameter(Element element, Definition definition, object value, bool isReadOnly, Func<object> computed = null,
            Action<object> assign = null)
        {
            Element = element;
            Definition = definition;
            _value = value;
            IsReadOnly = isReadOnly || (computed != null && assign == null);
            _computed = computed;
            _assign = assign;
        }

        public Definition Definition { get; }

        public Element Element { get; }

        public StorageType StorageType => Definition.StorageType;

        public bool IsReadOnly { get; internal set; }

        public bool HasValue => Value != null;

        public bool IsShared => Definition is ExternalDefinition;

        internal object Value => _computed != null ? _computed() : _value;

        public double AsDouble()
        {
            var value = Value;
            if (value is double d) return d;
            if (value is int i) return i;
            return 0;
        }

        public int AsInteger()
        {
            var value = Value;
            if (value is int i) return i;
            if (value is bool b) return b ? 1 : 0;
            return 0;
        }

        public string AsString()
        {
            return StorageType == StorageType.String ? Value as string : null;
        }

        public ElementId AsElementId()
        {
            return Value as ElementId ?? ElementId.InvalidElementId;
        }

        /// <summary>The value as the host shows it: lengths in millimetres, angles in degrees.</summary>
        public string AsValueString()
        {
            var value = Value;
            switch (StorageType)
            {
                case StorageType.Double:
                    var d = AsDouble();
                    // Lengths always show here as whole millimetres and angles as degrees, whereas
                    // Revit formats the text by the document's unit settings.
                    if (Definition.ParameterType == ParameterType.Length)
                    {
                        return UnitUtils.ConvertFromInternalUnits(d, DisplayUnitType.DUT_MILLIMETERS).ToString("0", CultureInfo.InvariantCulture);
                    }
                    if (Definition.ParameterType == ParameterType.Angle)
                    {
                        return UnitUtils.ConvertFromInternalUnits(d, DisplayUnitType.DUT_DECIMAL_DEGREES).ToString("0.00", CultureInfo.InvariantCulture) + "°";
                    }
                    return d.ToString(CultureInfo.InvariantCulture);
                case StorageType.Integer:
                    if (Definition.ParameterType == ParameterType.YesNo)
                    {
                        return AsInteger() == 1 ? "Yes" : "No";
                    }
                    return AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.ElementId:
                    var element = Element?.Document?.GetElement(AsElementId());
                    return element != null ? element.Name : (value == null ? null : AsElementId().ToString());
                default:
                    return value as string;
            }
        }

        public bool Set(double value)
        {
            return Store(StorageType.Double, value);
        }

        public bool Set(int value)
        {
            if (StorageType == StorageType.Double)
            {
                return Store(StorageType.Double, (double)value);
            }
            return Store(StorageType.Integer, value);
        }

        public bool Set(string value)
        {
            return Store(StorageType.String, value);
        }

        public bool Set(ElementId value)
        {
            return Store(StorageType.ElementId, value);
        }

        /// <summary>Parses the text as the host would: lengths in millimetres, angles in degrees.</summary>
        public bool SetValueString(string text)
        {
            switch (StorageType)
            {
                case StorageType.Double:
                    if (!double.TryParse(text.Replace("°", "").Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                    {
                        return false;
                    }
                    // The stub always reads the number as millimetres or degrees, whereas Revit
                    // reads the text by the document's unit settings.
                    if (Definition.ParameterType == ParameterType.Length)
                    {
                        d = UnitUtils.ConvertToInternalUnits(d, DisplayUnitType.DUT_MILLIMETERS);
                    }
                    else if (Definition.ParameterType == ParameterType.Angle)
                    {
                        d = UnitUtils.ConvertToInternalUnits(d, DisplayUnitType.DUT_DECIMAL_DEGREES);
                    }
                    return Set(d);
                case StorageType.Integer:
                    return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) && Set(i);
                default:
                    return false;
            }
        }

        private bool Store(StorageType type, object value)
        {
            if (IsReadOnly)
            {
                throw new Exceptions.InvalidOperationException("The parameter '" + Definition.Name + "' is read-only.");
            }
            if (StorageType != type)
            {
                return false;
            }
            if (_assign != null)
            {
                _assign(value);
                return true;
            }
            var old = _value;
            _value = value;
            Element?.Document?.Record(() => _value = old);
            Element?.OnParameterChanged(this);
            return true;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.ElementUtils
{
    /// <summary>
    /// Reading, writing and copying element parameters by name or built-in parameter, with the
    /// value converted to and from the parameter's storage type.
    /// </summary>
    public static class ParameterUtils
    {
        /// <summary>True when the element has an instance parameter with the name.</summary>
        public static bool HasParameter(this Element element, string name)
        {
            return element?.LookupParameter(name) != null;
        }

        /// <summary>True when the element belongs to the category.</summary>
        public static bool IsElementOfCategory(this Element element, BuiltInCategory category)
        {
            var elementCategory = element?.Category;
            return elementCategory != null && elementCategory.Id.IntegerValue == (int)category;
        }

        /// <summary>The parameter's value as stored: double, int, string or ElementId; null when it has no value.</summary>
        public static object GetParameterValue(this Parameter parameter)
        {
            if (parameter == null || !parameter.HasValue)
                return null;
            switch (parameter.StorageType)
            {
                case StorageType.Double: return parameter.AsDouble();
                case StorageType.Integer: return parameter.AsInteger();
                case StorageType.String: return parameter.AsString();
                case StorageType.ElementId: return parameter.AsElementId();
                default: return null;
            }
        }

        /// <summary>The value of the element's instance parameter with the name, or null.</summary>
        public static object GetParameterValue(this Element element, string name)
        {
            return element?.LookupParameter(name).GetParameterValue();
        }

        /// <summary>The yes/no (or integer) parameter as a bool: non-zero is true; false when missing.</summary>
        public static bool GetParameterValueAsBooleanNotNullable(this Element element, string name)
        {
            return AsBoolean(element?.LookupParameter(name));
        }

        public static bool GetParameterValueAsBooleanNotNullable(this Element element, BuiltInParameter parameter)
        {
            return AsBoolean(element?.get_Parameter(parameter));
        }

        /// <summary>The number parameter's value (in internal units); 0 when missing.</summary>
        public static double GetParameterValueAsDoubleNotNullable(this Element element, string name)
        {
            var p = element?.LookupParameter(name);
            if (p == null || !p.HasValue)
                return 0;
            if (p.StorageType == StorageType.Double)
                return p.AsDouble();
            if (p.StorageType == StorageType.Integer)
                return p.AsInteger();
            return 0;
        }

        /// <summary>
        /// The text of the instance parameter with the name, or of the type's parameter when the
        /// instance has none; numbers as their display text. Empty when neither has it.
        /// </summary>
        public static string GetParameterValueInstaceOrTypeAsStringNotNullable(Element element, string name)
        {
            if (element == null)
                return string.Empty;
            var p = element.LookupParameter(name);
            if (p == null)
            {
                var type = element.Document.GetElement(element.GetTypeId());
                p = type?.LookupParameter(name);
            }
            if (p == null || !p.HasValue)
                return string.Empty;
            var text = p.StorageType == StorageType.String ? p.AsString() : p.AsValueString();
            return text ?? string.Empty;
        }

        /// <summary>
        /// Sets the element's instance parameter with the name. bool becomes 1/0, enums their
        /// number; numbers, text and element ids go to the matching storage type (text is parsed
        /// into numbers where needed). False when the parameter is missing, read-only or the
        /// value does not fit.
        /// </summary>
        public static bool SetParameterValue(this Element element, string name, object value)
        {
            return SetValue(element?.LookupParameter(name), value);
        }

        public static bool SetParameterValue(this Element element, BuiltInParameter parameter, object value)
        {
            return SetValue(element?.get_Parameter(parameter), value);
        }

        /// <summary>The element's Mark (empty when not set).</summary>
        public static string GetMark(this Element element)
        {
            return element?.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString() ?? string.Empty;
        }

        /// <summary>The element's type (family symbol, wall type, ...), or null.</summary>
        public static Element GetElementType(this Element element)
        {
            ElementId typeId = element?.GetTypeId();
            return typeId == null || typeId == ElementId.InvalidElementId ? null : element.Document.GetElement(typeId);
        }

        /// <summary>
        /// "Family : Type" of the element (only the type's name when asked); the element's own
        /// name when it has no type.
        /// </summary>
        public static string GetFamilyAndTypeName(this Element element, bool typeNameOnly)
        {
            Element type = element.GetElementType();
            if (type == null)
                return element.Name;
            string family = (type as FamilySymbol)?.FamilyName ?? (type as ElementType)?.FamilyName;
            return typeNameOnly || string.IsNullOrEmpty(family) ? type.Name : family + " : " + type.Name;
        }

        /// <summary>The names of the element's instance parameters in the group.</summary>
        public static List<string> GetParameterNamesInGroup(this Element element, BuiltInParameterGroup group)
        {
            return GetParameterNamesAndValuesInGroup(element, group).Select(x => x.Name).ToList();
        }

        /// <summary>
        /// Sets the parameter only when its value differs from the one it holds (so unchanged
        /// values are not written again); true when the parameter holds the value afterwards.
        /// </summary>
        public static bool SetCachedParameterValue(this Element element, string name, object value)
        {
            Parameter parameter = element?.LookupParameter(name);
            if (parameter == null)
                return false;
            object current = parameter.GetParameterValue();
            if (current != null && value != null && Equals(current, ConvertLike(current, value)))
                return true;
            return SetValue(parameter, value);
        }

        /// <summary>Switches the member's start extension (EXTEND_START parameter) on or off.</summary>
        public static bool SetStartExtended(this Element element, bool extended)
        {
            return element.SetParameterValue("EXTEND_START", extended);
        }

        /// <summary>Switches the member's end extension (EXTEND_END parameter) on or off.</summary>
        public static bool SetEndExtended(this Element element, bool extended)
        {
            return element.SetParameterValue("EXTEND_END", extended);
        }

        private static object ConvertLike(object current, object value)
        {
            try
            {
                if (value is bool b && current is int)
                    return b ? 1 : 0;
                if (value is Enum && current is int)
                    return Convert.ToInt32(value);
                return Convert.ChangeType(value, current.GetType(), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                return value;
            }
        }

        /// <summary>
        /// The names and values of the element's parameters in the group (instance parameters,
        /// then the type's), ordered by name.
        /// </summary>
        public static List<ParameterNameAndValue> GetParameterNamesAndValuesInGroup(this Element element,
            BuiltInParameterGroup group)
        {
            var result = new List<ParameterNameAndValue>();
            if (element == null)
                return result;
            foreach (Parameter p in element.Parameters)
            {
                if (p.Definition != null && p.Definition.ParameterGroup == group)
                    result.Add(new ParameterNameAndValue(p.Definition.Name, p.GetParameterValue()));
            }
            return result.OrderBy(x => x.Name, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// Copies parameter values from this element to the target: each pair is (target
        /// parameter name, source parameter name). Source parameters that are missing or empty
        /// are skipped. The setter, when given, writes the value instead of SetParameterValue.
        /// Returns how many values were written.
        /// </summary>
        public static int CopyParameterValues(this Element source, Element target, IEnumerable<Tuple<string, string>> pairs,
            Action<Element, string, object> setter = null)
        {
            if (source == null || target == null || pairs == null)
                return 0;
            var count = 0;
            foreach (var pair in pairs)
            {
                var value = source.GetParameterValue(pair.Item2);
                if (value == null)
                    continue;
                if (setter != null)
                {
                    setter(target, pair.Item1, value);
                    count++;
                }
                else if (target.SetParameterValue(pair.Item1, value))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Copies the connected element's own (not built-in) parameter values into the same-named
        /// parameters of the target, e.g. a detail placed at the connection. Missing, empty or
        /// read-only parameters are skipped. Returns how many values were written.
        /// </summary>
        public static int CopyParametersFromConnectToElement(this Element connectedElement, Element target)
        {
            if (connectedElement == null || target == null)
                return 0;
            var names = connectedElement.GetOrderedParameters()
                .Where(p => !(p.Definition is InternalDefinition internalDefinition) || internalDefinition.BuiltInParameter == BuiltInParameter.INVALID)
                .Select(p => p.Definition.Name);
            return connectedElement.CopyParameterValues(target, names.Select(n => Tuple.Create(n, n)));
        }

        private static bool AsBoolean(Parameter p)
        {
            if (p == null || !p.HasValue)
                return false;
            if (p.StorageType == StorageType.Integer)
                return p.AsInteger() != 0;
            if (p.StorageType == StorageType.Double)
                return Math.Abs(p.AsDouble()) > 1e-9;
            if (p.StorageType == StorageType.String)
            {
                bool b;
                return bool.TryParse(p.AsString(), out b) && b;
            }
            return false;
        }

        private static bool SetValue(Parameter p, object value)
        {
            if (p == null || p.IsReadOnly)
                return false;
            if (value is bool)
                value = (bool)value ? 1 : 0;
            else if (value is Enum)
                value = Convert.ToInt32(value);
            try
            {
                switch (p.StorageType)
                {
                    case StorageType.Integer:
                        if (value is int)
                            return p.Set((int)value);
                        if (value is double || value is float || value is long || value is short || value is decimal)
                            return p.Set((int)Math.Round(Convert.ToDouble(value)));
                        int i;
                        return value is string && int.TryParse((string)value, out i) && p.Set(i);
                    case StorageType.Double:
                        if (value is string)
                        {
                            double d;
                            return double.TryParse((string)value, System.Globalization.NumberStyles.Float,
                                System.Globalization.CultureInfo.InvariantCulture, out d) && p.Set(d);
                        }
                        return value != null && !(value is ElementId) && p.Set(Convert.ToDouble(value));
                    case StorageType.String:
                        return p.Set(value == null ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                    case StorageType.ElementId:
                        var id = value as ElementId;
                        return id != null && p.Set(id);
                    default:
                        return false;
                }
            }
            catch (FormatException)
            {
                return false;
            }
            catch (InvalidCastException)
            {
                return false;
            }
        }
    }
}

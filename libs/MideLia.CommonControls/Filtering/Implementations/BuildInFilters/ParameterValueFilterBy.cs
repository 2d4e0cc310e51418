using Autodesk.Revit.DB;
using MideLia.Common.Filtering.Interfaces;

namespace MideLia.CommonControls.Filtering.Implementations.BuildInFilters
{
    /// <summary>
    /// Filters elements by the value of one named parameter: the element's own parameter, else
    /// (when asked) the one of its type. The value is the parameter's stored value: text, number,
    /// integer, or the integer of an element id.
    /// </summary>
    public class ParameterValueFilterBy : IFilterBy<Element, Parameter, object>
    {
        private readonly bool _lookInType;

        public ParameterValueFilterBy(string parameterName, bool lookInType)
        {
            Name = parameterName;
            _lookInType = lookInType;
        }

        public string Name { get; }

        public Parameter GetProperty(Element element)
        {
            if (element == null || string.IsNullOrEmpty(Name))
            {
                return null;
            }

            var parameter = element.LookupParameter(Name);
            if (parameter == null && _lookInType)
            {
                var typeId = element.GetTypeId();
                var type = typeId == null || typeId == ElementId.InvalidElementId ? null : element.Document.GetElement(typeId);
                parameter = type?.LookupParameter(Name);
            }
            return parameter;
        }

        /// <summary>Null when the element lacks the parameter or it holds no value.</summary>
        public object GetValue(Element element)
        {
            var parameter = GetProperty(element);
            if (parameter == null || !parameter.HasValue)
            {
                return null;
            }

            switch (parameter.StorageType)
            {
                case StorageType.String:
                    return parameter.AsString();
                case StorageType.Double:
                    return parameter.AsDouble();
                case StorageType.Integer:
                    return parameter.AsInteger();
                case StorageType.ElementId:
                    return parameter.AsElementId()?.IntegerValue;
                default:
                    return null;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

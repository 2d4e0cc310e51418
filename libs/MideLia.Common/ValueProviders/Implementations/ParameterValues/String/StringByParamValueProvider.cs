using Autodesk.Revit.DB;
using MideLia.Common.ValueProviders.Interfaces;

namespace MideLia.Common.ValueProviders.Implementations.ParameterValues.String
{
    /// <summary>
    /// The value of an element's parameter as text. The parameter comes from the given provider;
    /// a text parameter gives its string, any other its value as the host displays it.
    /// </summary>
    public class StringByParamValueProvider : IValueProvider<Element, string>
    {
        public StringByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        public IValueProvider<Element, Parameter> ParameterProvider { get; }

        /// <summary>
        /// Null when the element has no such parameter or it has no value.
        /// </summary>
        public string Provide(Element element)
        {
            var parameter = ParameterProvider?.Provide(element);
            if (parameter == null || !parameter.HasValue)
            {
                return null;
            }

            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }
    }
}

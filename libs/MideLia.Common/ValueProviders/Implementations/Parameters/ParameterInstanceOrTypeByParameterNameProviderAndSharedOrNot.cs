using Autodesk.Revit.DB;
using MideLia.Common.ValueProviders.Interfaces;

namespace MideLia.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// Finds a parameter of an element by name: on the element itself first, then on its type.
    /// With allowShared, shared parameters count as well as project and built-in ones; without
    /// it, a shared parameter of that name is passed over.
    /// </summary>
    public class ParameterInstanceOrTypeByParameterNameProviderAndSharedOrNot : IValueProvider<Element, Parameter>
    {
        private readonly string _parameterName;
        private readonly bool _allowShared;

        public ParameterInstanceOrTypeByParameterNameProviderAndSharedOrNot(string parameterName, bool allowShared)
        {
            _parameterName = parameterName;
            _allowShared = allowShared;
        }

        /// <summary>
        /// The parameter, or null when neither the element nor its type has one of that name.
        /// </summary>
        public Parameter Provide(Element element)
        {
            if (element == null || string.IsNullOrEmpty(_parameterName))
            {
                return null;
            }

            var parameter = Accept(element.LookupParameter(_parameterName));
            if (parameter != null)
            {
                return parameter;
            }

            var typeId = element.GetTypeId();
            if (typeId == null || typeId == ElementId.InvalidElementId || element.Document == null)
            {
                return null;
            }

            var type = element.Document.GetElement(typeId);
            return type == null ? null : Accept(type.LookupParameter(_parameterName));
        }

        private Parameter Accept(Parameter parameter)
        {
            if (parameter == null)
            {
                return null;
            }
            return _allowShared || !parameter.IsShared ? parameter : null;
        }
    }
}

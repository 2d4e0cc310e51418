using Autodesk.Revit.DB;
using MideLia.Common.ValueProviders.Interfaces;

namespace MideLia.BimCore.Models.Parameters
{
    /// <summary>
    /// Describes an element parameter by the provider that reads its value from an element
    /// (e.g. the text of a named instance-or-type parameter).
    /// </summary>
    public class ParamInfo
    {
        public IValueProvider<Element, string> ParameterProvider { get; set; }
    }
}

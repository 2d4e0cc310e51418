using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// Reads the parameters a settings list offers for an element.
    /// </summary>
    public static class InstaceTextParametersGetter
    {
        /// <summary>
        /// The parameters of the element's type that belong to the group, sorted by name; none
        /// when the element has no type.
        /// </summary>
        public static List<TypeParameterInfo> GetAllTypeParameters(Document doc, Element element, BuiltInParameterGroup group)
        {
            var result = new List<TypeParameterInfo>();
            if (doc == null || element == null)
            {
                return result;
            }
            var typeId = element.GetTypeId();
            var type = typeId == null || typeId == ElementId.InvalidElementId ? null : doc.GetElement(typeId);
            if (type == null)
            {
                return result;
            }
            foreach (Parameter parameter in type.Parameters)
            {
                if (parameter.Definition != null && parameter.Definition.ParameterGroup == group)
                {
                    result.Add(new TypeParameterInfo(parameter));
                }
            }
            return result.OrderBy(p => p.Name).ToList();
        }
    }
}

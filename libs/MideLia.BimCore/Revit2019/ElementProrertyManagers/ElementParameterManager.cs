using Autodesk.Revit.DB;

namespace MideLia.BimCore.Revit2019.ElementProrertyManagers
{
    /// <summary>Reading element parameters with a fallback value.</summary>
    public static class ElementParameterManager
    {
        /// <summary>
        /// The integer value of the built-in parameter (an enum stored as integer, a yes/no, a
        /// count); defaultValue when the element lacks it or it holds no integer.
        /// </summary>
        public static int GetParameterValueAsInteger(this Element element, BuiltInParameter parameter, int defaultValue)
        {
            var p = element?.get_Parameter(parameter);
            if (p == null || !p.HasValue || p.StorageType != StorageType.Integer)
                return defaultValue;
            return p.AsInteger();
        }
    }
}

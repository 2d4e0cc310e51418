using Autodesk.Revit.DB;

namespace MideLia.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// A parameter of an element's type as the filter and settings lists show it: its name, how
    /// its value is stored and whether it can be changed, with the parameter itself (P).
    /// </summary>
    public class TypeParameterInfo
    {
        public TypeParameterInfo(Parameter parameter)
        {
            P = parameter;
            Name = parameter.Definition?.Name ?? string.Empty;
            StorageType = parameter.StorageType;
            IsReadOnly = parameter.IsReadOnly;
        }

        public Parameter P { get; }

        public string Name { get; }

        public StorageType StorageType { get; }

        public bool IsReadOnly { get; }
    }
}

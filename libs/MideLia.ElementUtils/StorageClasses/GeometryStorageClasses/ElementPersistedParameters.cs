using System.Collections.Generic;
using System.Globalization;
using Autodesk.Revit.DB;

namespace MideLia.ElementUtils.StorageClasses.GeometryStorageClasses
{
    /// <summary>
    /// A snapshot of an element's instance parameters (name, storage type and value as
    /// invariant text), kept with the element's stored record so later changes can be seen.
    /// Serializable as XML.
    /// </summary>
    public class ElementPersistedParameters
    {
        public ElementPersistedParameters()
        {
            Parameters = new List<PersistedParameter>();
        }

        /// <summary>Takes the snapshot of the element's instance parameters that have a value, ordered by name.</summary>
        public ElementPersistedParameters(Element element) : this()
        {
            if (element == null)
                return;
            foreach (Parameter p in element.Parameters)
            {
                if (p?.Definition == null || !p.HasValue)
                    continue;
                Parameters.Add(new PersistedParameter
                {
                    Name = p.Definition.Name,
                    StorageType = p.StorageType.ToString(),
                    Value = ValueText(p)
                });
            }
            Parameters.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
        }

        public List<PersistedParameter> Parameters { get; set; }

        /// <summary>The stored text of the parameter with the name, or null.</summary>
        public string GetValue(string name)
        {
            return Parameters.Find(p => p.Name == name)?.Value;
        }

        private static string ValueText(Parameter p)
        {
            switch (p.StorageType)
            {
                case StorageType.Double: return p.AsDouble().ToString("R", CultureInfo.InvariantCulture);
                case StorageType.Integer: return p.AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.String: return p.AsString() ?? string.Empty;
                case StorageType.ElementId: return p.AsElementId().IntegerValue.ToString(CultureInfo.InvariantCulture);
                default: return string.Empty;
            }
        }

        public class PersistedParameter
        {
            public string Name { get; set; }
            public string StorageType { get; set; }
            public string Value { get; set; }
        }
    }
}

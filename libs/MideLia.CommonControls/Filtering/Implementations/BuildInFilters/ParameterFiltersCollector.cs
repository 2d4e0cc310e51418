using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Common.Filtering.Interfaces;

namespace MideLia.CommonControls.Filtering.Implementations.BuildInFilters
{
    /// <summary>
    /// The parameter filters a set of elements offers: one filter per parameter name found on the
    /// elements (and on their types when asked), ordered by name.
    /// </summary>
    public static class ParameterFiltersCollector
    {
        /// <summary>
        /// A null sequence gives an empty result, and null elements are skipped. Every filter made
        /// here carries the same includeTypeParameters flag.
        /// </summary>
        public static List<IFilterBy<Element, Parameter, object>> Collect(IEnumerable<Element> elements, bool includeTypeParameters)
        {
            // Names are kept with an ordinal comparer, so names that differ only in case become
            // separate filters. Only the sort ignores case.
            var names = new HashSet<string>(StringComparer.Ordinal);
            // Type ids already read are remembered, so a type shared by many elements is scanned
            // once.
            var typeIds = new HashSet<int>();
            foreach (var element in elements ?? Enumerable.Empty<Element>())
            {
                if (element == null)
                {
                    continue;
                }
                AddNames(element, names);
                if (!includeTypeParameters)
                {
                    continue;
                }
                var typeId = element.GetTypeId();
                // Elements without a valid type id add no type parameters.
                if (typeId != null && typeId != ElementId.InvalidElementId && typeIds.Add(typeId.IntegerValue))
                {
                    var type = element.Document.GetElement(typeId);
                    if (type != null)
                    {
                        AddNames(type, names);
                    }
                }
            }

            return names
                .OrderBy(x => x, StringComparer.CurrentCultureIgnoreCase)
                .Select(x => (IFilterBy<Element, Parameter, object>)new ParameterValueFilterBy(x, includeTypeParameters))
                .ToList();
        }

        private static void AddNames(Element element, HashSet<string> names)
        {
            foreach (Parameter parameter in element.Parameters)
            {
                // Parameters with no definition or an empty name add no filter.
                var name = parameter?.Definition?.Name;
                if (!string.IsNullOrEmpty(name))
                {
                    names.Add(name);
                }
            }
        }
    }
}

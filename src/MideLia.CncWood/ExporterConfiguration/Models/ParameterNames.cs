using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.CncWood.ExporterConfiguration.Models
{
    /// <summary>
    /// Collects the parameter names the configuration window offers in its parameter lists.
    /// </summary>
    public static class ParameterNames
    {
        /// <summary>
        /// The distinct names of the parameters of the given elements, sorted; null elements are
        /// skipped.
        /// </summary>
        public static List<string> Of(IEnumerable<Element> elements)
        {
            var names = new SortedSet<string>();
            foreach (var element in elements.Where(e => e != null))
            {
                foreach (Parameter parameter in element.Parameters)
                {
                    var name = parameter?.Definition?.Name;
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        names.Add(name);
                    }
                }
            }

            return names.ToList();
        }

        /// <summary>
        /// The parameter names of the instances of a category in the document.
        /// </summary>
        public static List<string> OfCategory(Document doc, BuiltInCategory category)
        {
            if (doc == null)
            {
                return new List<string>();
            }

            var elements = new FilteredElementCollector(doc).OfCategory(category).WhereElementIsNotElementType().ToElements();
            return Of(elements);
        }
    }
}

/*
 * Combines selection filters with a logical OR: an element or reference passes when any one of the
 * given filters accepts it, so with no filters nothing passes.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace MideLia.ElementUtils.SelectionFilter
{
    /// <summary>Allows what any of its filters allows.</summary>
    public class LogicalOrSelectionFilter : ISelectionFilter
    {
        private readonly List<ISelectionFilter> _filters;

        public LogicalOrSelectionFilter(params ISelectionFilter[] filters)
        {
            // Null entries are dropped so the checks below never call a null filter.
            _filters = filters.Where(f => f != null).ToList();
        }

        public bool AllowElement(Element elem)
        {
            // Any stops at the first filter that accepts, so later filters are not asked.
            return _filters.Any(f => f.AllowElement(elem));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _filters.Any(f => f.AllowReference(reference, position));
        }
    }
}

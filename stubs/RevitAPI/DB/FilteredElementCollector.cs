// Stands in for the host's API (Autodesk.Revit.DB.FilteredElementCollector): filters the in-memory document's elements
// by class, category, type/instance and element filters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : IEnumerable<Element>, IDisposable
    {
        private readonly Document _document;
        private readonly List<Func<Element, bool>> _filters = new List<Func<Element, bool>>();
        private readonly ICollection<ElementId> _scope;

        public FilteredElementCollector(Document document)
        {
            _document = document ?? throw new Exceptions.ArgumentNullException(nameof(document));
        }

        /// <summary>Elements visible in the view: its own view-specific elements and every model element.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
            : this(document)
        {
            var view = document.GetElement(viewId) as View ?? throw new Exceptions.ArgumentException("viewId is not a view.");
            _filters.Add(e => !(e is ElementType) && (e.OwnerViewId == viewId || (!e.ViewSpecific && !(e is View))) && !view.IsElementHidden(e.Id));
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds)
            : this(document)
        {
            if (elementIds == null || elementIds.Count == 0)
            {
                throw new Exceptions.ArgumentException("The id collection is empty.");
            }
            _scope = new HashSet<ElementId>(elementIds);
        }

        public bool IsValidObject => true;

        public FilteredElementCollector OfClass(Type type)
        {
            _filters.Add(type.IsInstanceOfType);
            return this;
        }

        public FilteredElementCollector OfCategory(BuiltInCategory category)
        {
            return OfCategoryId(new ElementId(category));
        }

        public FilteredElementCollector OfCategoryId(ElementId categoryId)
        {
            _filters.Add(e => e.Category != null && e.Category.Id == categoryId);
            return this;
        }

        public FilteredElementCollector WhereElementIsElementType()
        {
            _filters.Add(e => e is ElementType);
            return this;
        }

        public FilteredElementCollector WhereElementIsNotElementType()
        {
            _filters.Add(e => !(e is ElementType));
            return this;
        }

        public FilteredElementCollector WhereElementIsViewIndependent()
        {
            _filters.Add(e => !e.ViewSpecific);
            return this;
        }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            _filters.Add(filter.PassesElement);
            return this;
        }

        public FilteredElementCollector Excluding(ICollection<ElementId> idsToExclude)
        {
            var excluded = new HashSet<ElementId>(idsToExclude);
            _filters.Add(e => !excluded.Contains(e.Id));
            return this;
        }

        public FilteredElementCollector OwnedByView(ElementId viewId)
        {
            _filters.Add(e => e.OwnerViewId == viewId);
            return this;
        }

        public FilteredElementCollector UnionWith(FilteredElementCollector other)
        {
            var mine = new HashSet<ElementId>(ToElementIds());
            var theirs = new HashSet<ElementId>(other.ToElementIds());
            _filters.Clear();
            _filters.Add(e => mine.Contains(e.Id) || theirs.Contains(e.Id));
            return this;
        }

        public FilteredElementCollector IntersectWith(FilteredElementCollector other)
        {
            var theirs = new HashSet<ElementId>(other.ToElementIds());
            _filters.Add(e => theirs.Contains(e.Id));
            return this;
        }

        private IEnumerable<Element> Query()
        {
            return _document.AllElements().Where(e => (_scope == null || _scope.Contains(e.Id)) && _filters.All(f => f(e)));
        }

        public IList<Element> ToElements() => Query().ToList();

        public ICollection<ElementId> ToElementIds() => Query().Select(e => e.Id).ToList();

        public Element FirstElement() => Query().FirstOrDefault();

        public ElementId FirstElementId() => Query().FirstOrDefault()?.Id ?? ElementId.InvalidElementId;

        public int GetElementCount() => Query().Count();

        public IEnumerator<Element> GetEnumerator() => Query().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
        }
    }
}

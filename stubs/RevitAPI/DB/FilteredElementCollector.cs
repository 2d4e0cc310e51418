// Stands in for the host's API (Autodesk.Revit.DB.FilteredElementCollector): filters the in-memory document's elements
// by class, category, type/instance and view.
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

        public FilteredElementCollector(Document document)
        {
            _document = document ?? throw new Exceptions.ArgumentNullException(nameof(document));
        }

        /// <summary>Elements visible in the view: its own view-specific elements and every model element.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
            : this(document)
        {
            _ = document.GetElement(viewId) as View ?? throw new Exceptions.ArgumentException("viewId is not a view.");
            // Every model element passes whatever its visibility, unlike the host's view
            // collector, which leaves out elements hidden in or cropped from the view.
            _filters.Add(e => !(e is ElementType) && (e.OwnerViewId == viewId || (!e.ViewSpecific && !(e is View))));
        }

        public FilteredElementCollector OfClass(Type type)
        {
            // Any type is accepted, subclasses included; the host's OfClass throws for some
            // element classes it cannot filter natively, such as Room.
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

        private IEnumerable<Element> Query()
        {
            return _document.AllElements().Where(e => _filters.All(f => f(e)));
        }

        public IList<Element> ToElements() => Query().ToList();

        public ICollection<ElementId> ToElementIds() => Query().Select(e => e.Id).ToList();

        public ElementId FirstElementId() => Query().FirstOrDefault()?.Id ?? ElementId.InvalidElementId;

        public IEnumerator<Element> GetEnumerator() => Query().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
        }
    }
}

// Stands in for the host's API (Autodesk.Revit.DB.ElementFilter and the plain filters: class, category, multi-category,
// type/instance, exclusion, logical and/or).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter : IDisposable
    {
        private readonly bool _inverted;

        protected ElementFilter(bool inverted)
        {
            _inverted = inverted;
        }

        public bool Inverted => _inverted;

        public bool PassesElement(Element element) => Matches(element) != _inverted;

        public bool PassesElement(Document document, ElementId id) => PassesElement(document.GetElement(id));

        internal abstract bool Matches(Element element);

        public void Dispose()
        {
        }
    }

    public abstract class ElementQuickFilter : ElementFilter
    {
        protected ElementQuickFilter(bool inverted)
            : base(inverted)
        {
        }
    }

    public abstract class ElementSlowFilter : ElementFilter
    {
        protected ElementSlowFilter(bool inverted)
            : base(inverted)
        {
        }
    }

    public class ElementClassFilter : ElementQuickFilter
    {
        private readonly Type _type;

        public ElementClassFilter(Type type) : this(type, false) { }

        public ElementClassFilter(Type type, bool inverted) : base(inverted) { _type = type; }

        internal override bool Matches(Element element) => _type.IsInstanceOfType(element);
    }

    public class ElementCategoryFilter : ElementQuickFilter
    {
        private readonly ElementId _categoryId;

        public ElementCategoryFilter(BuiltInCategory category) : this(new ElementId(category), false) { }

        public ElementCategoryFilter(BuiltInCategory category, bool inverted) : this(new ElementId(category), inverted) { }

        public ElementCategoryFilter(ElementId categoryId) : this(categoryId, false) { }

        public ElementCategoryFilter(ElementId categoryId, bool inverted) : base(inverted) { _categoryId = categoryId; }

        public ElementId CategoryId => _categoryId;

        internal override bool Matches(Element element) => element.Category != null && element.Category.Id == _categoryId;
    }

    public class ElementMulticategoryFilter : ElementQuickFilter
    {
        private readonly HashSet<ElementId> _categoryIds;

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories) : this(categories, false) { }

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories, bool inverted)
            : base(inverted)
        {
            _categoryIds = new HashSet<ElementId>(categories.Select(c => new ElementId(c)));
        }

        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds) : this(categoryIds, false) { }

        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds, bool inverted)
            : base(inverted)
        {
            _categoryIds = new HashSet<ElementId>(categoryIds);
        }

        internal override bool Matches(Element element) => element.Category != null && _categoryIds.Contains(element.Category.Id);
    }

    public class ElementIsElementTypeFilter : ElementQuickFilter
    {
        public ElementIsElementTypeFilter() : base(false) { }

        public ElementIsElementTypeFilter(bool inverted) : base(inverted) { }

        internal override bool Matches(Element element) => element is ElementType;
    }

    public class ExclusionFilter : ElementQuickFilter
    {
        private readonly HashSet<ElementId> _ids;

        public ExclusionFilter(ICollection<ElementId> ids) : base(false) { _ids = new HashSet<ElementId>(ids); }

        internal override bool Matches(Element element) => !_ids.Contains(element.Id);
    }

    public class FamilySymbolFilter : ElementQuickFilter
    {
        private readonly ElementId _familyId;

        public FamilySymbolFilter(ElementId familyId) : base(false) { _familyId = familyId; }

        internal override bool Matches(Element element) => element is FamilySymbol s && s.Family.Id == _familyId;
    }

    public class FamilyInstanceFilter : ElementSlowFilter
    {
        private readonly ElementId _symbolId;

        public FamilyInstanceFilter(Document document, ElementId familySymbolId) : base(false) { _symbolId = familySymbolId; }

        internal override bool Matches(Element element) => element is FamilyInstance fi && fi.GetTypeId() == _symbolId;
    }

    public class LogicalOrFilter : ElementLogicalFilter
    {
        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : base(new[] { filter1, filter2 }) { }

        public LogicalOrFilter(IList<ElementFilter> filters) : base(filters) { }

        internal override bool Matches(Element element) => Filters.Any(f => f.PassesElement(element));
    }

    public class LogicalAndFilter : ElementLogicalFilter
    {
        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) : base(new[] { filter1, filter2 }) { }

        public LogicalAndFilter(IList<ElementFilter> filters) : base(filters) { }

        internal override bool Matches(Element element) => Filters.All(f => f.PassesElement(element));
    }

    public abstract class ElementLogicalFilter : ElementFilter
    {
        protected ElementLogicalFilter(IEnumerable<ElementFilter> filters)
            : base(false)
        {
            Filters = filters.ToList();
        }

        internal IList<ElementFilter> Filters { get; }

        public IList<ElementFilter> GetFilters() => Filters.ToList();
    }
}

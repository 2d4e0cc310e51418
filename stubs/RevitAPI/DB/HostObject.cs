// Stands in for the host's API (Autodesk.Revit.DB.HostObject): an element that hosts inserts (doors, windows...).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class HostObject : Element
    {
        internal HostObject(Document document, BuiltInCategory category)
            : base(document, category)
        {
        }

        /// <summary>Ids of the family instances (and openings, when asked) hosted by this element.</summary>
        public IList<ElementId> FindInserts(bool addRectOpenings, bool includeShadows, bool includeEmbeddedWalls, bool includeSharedEmbeddedInserts)
        {
            return Document.AllElements()
                .Where(e => (e is FamilyInstance fi && fi.Host == this) || (addRectOpenings && e is Opening o && o.Host == this))
                .Select(e => e.Id)
                .ToList();
        }
    }

    public class HostObjAttributes : ElementType
    {
        private CompoundStructure _structure;

        internal HostObjAttributes(Document document, BuiltInCategory category, string name)
            : base(document, category, name)
        {
        }

        public CompoundStructure GetCompoundStructure()
        {
            return _structure?.Copy();
        }

        public void SetCompoundStructure(CompoundStructure structure)
        {
            _structure = structure?.Copy();
        }

        internal double StructureWidth => _structure?.GetWidth() ?? 0;
    }
}

// Stands in for the host's API (Autodesk.Revit.DB.Document): an in-memory store of elements by ElementId. A host program
// (an example or a test) makes one with the public constructor and builds the model through the API's own creation calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public class Document : IDisposable
    {
        private readonly SortedDictionary<int, Element> _elements = new SortedDictionary<int, Element>();
        private readonly List<Action> _undo = new List<Action>();
        private int _nextId = 1000;
        private Units _units;

        /// <summary>A new empty project: its categories, a basic wall type, a floor type, a roof type, a dimension type, a text note type and a 3D view.</summary>
        public Document(Application application, string title = "Project1")
        {
            Application = application ?? throw new Exceptions.ArgumentNullException(nameof(application));
            Title = title;
            Settings = new Settings();
            Create = new Creation.Document(this);
            _units = new Units(UnitSystem.Metric);
            ParameterBindings = new BindingMap(this);
            ProjectInformation = new ProjectInfo(this);
            AddElement(ProjectInformation);
            var wallType = new WallType(this, "Generic - 200mm", WallKind.Basic);
            wallType.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(
                MaterialFunctionAssignment.Structure, 200 / 304.8, ElementId.InvalidElementId));
            AddElement(wallType);
            var floorType = new FloorType(this, "Generic 150mm");
            floorType.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(
                MaterialFunctionAssignment.Structure, 150 / 304.8, ElementId.InvalidElementId));
            AddElement(floorType);
            var roofType = new RoofType(this, "Generic - 300mm");
            roofType.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(
                MaterialFunctionAssignment.Structure, 300 / 304.8, ElementId.InvalidElementId));
            AddElement(roofType);
            AddElement(new DimensionType(this, "Linear - 2.5mm Arial"));
            AddElement(new TextNoteType(this, "2.5mm Arial"));
            ActiveView = new View3D(this, "{3D}");
            AddElement(ActiveView);
            application.AddDocument(this);
        }

        /// <summary>
        /// Revit's Document has no public constructor, and there documents come from the
        /// Application (for example NewProjectDocument or OpenDocumentFile); here both constructors
        /// build a new empty project in memory.
        /// </summary>
        public Document()
            : this(new Application())
        {
        }

        public Application Application { get; }

        /// <summary>Join and cut relations between elements: (kind, first, second).</summary>
        internal List<Tuple<string, ElementId, ElementId>> Relations { get; } = new List<Tuple<string, ElementId, ElementId>>();

        internal bool HasRelation(string kind, ElementId first, ElementId second)
        {
            return Relations.Any(r => r.Item1 == kind && r.Item2 == first && r.Item3 == second);
        }

        internal void AddRelation(string kind, ElementId first, ElementId second)
        {
            if (!HasRelation(kind, first, second))
            {
                var relation = Tuple.Create(kind, first, second);
                Relations.Add(relation);
                Record(() => Relations.Remove(relation));
            }
        }

        internal void RemoveRelation(string kind, ElementId first, ElementId second)
        {
            foreach (var relation in Relations.Where(r => r.Item1 == kind && r.Item2 == first && r.Item3 == second).ToList())
            {
                Relations.Remove(relation);
                Record(() => Relations.Add(relation));
            }
        }

        public string Title { get; private set; }

        public string PathName { get; private set; } = string.Empty;

        /// <summary>
        /// This is fixed at false in this stub, whereas Revit reports whether the document really
        /// is read-only.
        /// </summary>
        public bool IsReadOnly => false;

        public Creation.Document Create { get; }

        public Settings Settings { get; }

        public BindingMap ParameterBindings { get; }

        public ProjectInfo ProjectInformation { get; }

        public View ActiveView { get; internal set; }

        public DisplayUnit DisplayUnitSystem => _units.GetFormatOptions(UnitType.UT_Length).DisplayUnits == DisplayUnitType.DUT_DECIMAL_FEET
            ? DisplayUnit.IMPERIAL
            : DisplayUnit.METRIC;

        /// <summary>True while a transaction is open.</summary>
        public bool IsModifiable => OpenTransaction != null;

        internal Transaction OpenTransaction { get; set; }

        public Units GetUnits() => _units;

        internal ElementId NextElementId() => new ElementId(_nextId++);

        internal void AddElement(Element element)
        {
            _elements[element.Id.IntegerValue] = element;
            Record(() => _elements.Remove(element.Id.IntegerValue));
            ParameterBindings?.Apply(element);
        }

        internal bool Contains(Element element) => _elements.TryGetValue(element.Id.IntegerValue, out var e) && e == element;

        internal IEnumerable<Element> AllElements() => _elements.Values.ToList();

        internal IList<Element> GetElementsOfType(Type type) => _elements.Values.Where(type.IsInstanceOfType).ToList();

        public Element GetElement(ElementId id)
        {
            if (id == null)
            {
                return null;
            }
            return _elements.TryGetValue(id.IntegerValue, out var element) ? element : null;
        }

        public Element GetElement(string uniqueId)
        {
            return _elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);
        }

        public Element GetElement(Reference reference)
        {
            return reference == null ? null : GetElement(reference.ElementId);
        }

        /// <summary>Deletes the element and the ones that depend on it (hosted inserts, view-owned elements, parts).</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            // This stub deletes without checking for an open transaction, whereas Revit throws a
            // ModificationOutsideTransactionException; here a change outside a transaction is
            // simply not recorded for undo.
            var element = GetElement(elementId);
            if (element == null)
            {
                throw new Exceptions.ArgumentException("The element does not exist in the document.");
            }
            var deleted = new List<ElementId>();
            Remove(element, deleted);
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            var deleted = new List<ElementId>();
            foreach (var id in elementIds)
            {
                var element = GetElement(id);
                if (element != null)
                {
                    Remove(element, deleted);
                }
            }
            return deleted;
        }

        private void Remove(Element element, List<ElementId> deleted)
        {
            if (!_elements.Remove(element.Id.IntegerValue))
            {
                return;
            }
            deleted.Add(element.Id);
            foreach (var relation in Relations.Where(r => r.Item2 == element.Id || r.Item3 == element.Id).ToList())
            {
                Relations.Remove(relation);
                Record(() => Relations.Add(relation));
            }
            Record(() => _elements[element.Id.IntegerValue] = element);
            foreach (var dependent in GetDependents(element).ToList())
            {
                Remove(dependent, deleted);
            }
        }

        internal IEnumerable<Element> GetDependents(Element element)
        {
            return _elements.Values.Where(e =>
                (e is FamilyInstance fi && fi.Host == element) ||
                (e is Opening o && o.Host == element) ||
                (e is Part p && (p.SourceElementId == element.Id || p.PartMakerId == element.Id || p.ParentPartId == element.Id)) ||
                (e is PartMaker m && m.IsSourceElement(element.Id)) ||
                (e is IndependentTag t && t.TaggedLocalElementId == element.Id) ||
                (e is Structure.AnalyticalModel a && a.GetElementId() == element.Id) ||
                (e is Dimension d && d.References.Any(r => r.ElementId == element.Id)) ||
                (element is View && e.OwnerViewId == element.Id) ||
                (element is ElementType && e.GetTypeId() == element.Id && !(e is ElementType)) ||
                (element is Family && e is FamilySymbol s && s.Family == element));
        }

        /// <summary>
        /// The body is empty in this stub, whereas Revit regenerates the model here.
        /// </summary>
        public void Regenerate()
        {
        }

        /// <summary>
        /// The body is empty in this stub, whereas Revit joins the elements that should join.
        /// </summary>
        public void AutoJoinElements()
        {
        }

        /// <summary>Loads one type of a family file: the family is named by the file, the type by symbolName.</summary>
        public bool LoadFamilySymbol(string filename, string symbolName, out FamilySymbol symbol)
        {
            // No file is read in this stub: the family is named after the file name, and no check
            // is made that the file exists. Revit loads the type from the family file on disk.
            var name = Path.GetFileNameWithoutExtension(filename);
            var family = _elements.Values.OfType<Family>().FirstOrDefault(f => f.Name == name) ?? NewFamily(name);
            symbol = _elements.Values.OfType<FamilySymbol>().FirstOrDefault(s => s.Family == family && s.Name == symbolName);
            if (symbol != null)
            {
                return false;
            }
            symbol = new FamilySymbol(family, symbolName);
            AddElement(symbol);
            return true;
        }

        public bool LoadFamilySymbol(string filename, string symbolName)
        {
            return LoadFamilySymbol(filename, symbolName, out _);
        }

        private Family NewFamily(string name)
        {
            var family = new Family(this, name, BuiltInCategory.OST_GenericModel);
            AddElement(family);
            return family;
        }

        /// <summary>
        /// This stub writes nothing to disk and only updates PathName and Title, whereas Revit
        /// saves the document to that path.
        /// </summary>
        public void SaveAs(string filepath)
        {
            PathName = filepath;
            Title = Path.GetFileNameWithoutExtension(filepath);
        }

        /// <summary>Remembers how to undo a change while a transaction is open.</summary>
        internal void Record(Action undo)
        {
            if (OpenTransaction != null)
            {
                _undo.Add(undo);
            }
        }

        internal int UndoMark => _undo.Count;

        internal void UndoTo(int mark)
        {
            for (var i = _undo.Count - 1; i >= mark; i--)
            {
                _undo[i]();
            }
            _undo.RemoveRange(mark, _undo.Count - mark);
        }

        internal void ForgetUndo()
        {
            if (OpenTransaction == null)
            {
                _undo.Clear();
            }
        }

        public void Dispose()
        {
        }
    }
}

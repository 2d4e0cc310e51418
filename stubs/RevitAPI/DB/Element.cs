// Stands in for the host's API (Autodesk.Revit.DB.Element): an element of the in-memory document, with its id,
// category, location, parameters (by name and built-in id) and extensible-storage entities.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public class Element : IDisposable
    {
        private readonly List<Parameter> _parameters = new List<Parameter>();
        private readonly Dictionary<Guid, Entity> _entities = new Dictionary<Guid, Entity>();
        private string _name = string.Empty;
        private Category _category;

        internal Element(Document document, BuiltInCategory category)
        {
            Document = document;
            _category = category == BuiltInCategory.INVALID ? null : document.Settings.Categories[category];
            Id = document.NextElementId();
            UniqueId = Guid.NewGuid().ToString() + "-" + Id.IntegerValue.ToString("x8");
            AddParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, "Comments", ParameterType.Text, null, BuiltInParameterGroup.PG_IDENTITY_DATA);
            AddParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", ParameterType.Text, null, BuiltInParameterGroup.PG_IDENTITY_DATA);
        }

        public ElementId Id { get; }

        public string UniqueId { get; }

        public Document Document { get; }

        public virtual string Name
        {
            get => _name;
            set => _name = value ?? throw new Exceptions.ArgumentNullException(nameof(value));
        }

        public virtual Category Category
        {
            get => _category;
        }

        public virtual Location Location { get; internal set; }

        public virtual ElementId LevelId { get; internal set; } = ElementId.InvalidElementId;

        public ElementId OwnerViewId { get; internal set; } = ElementId.InvalidElementId;

        public bool ViewSpecific => OwnerViewId != ElementId.InvalidElementId;

        public ElementId GroupId { get; internal set; } = ElementId.InvalidElementId;

        public ElementId AssemblyInstanceId { get; internal set; } = ElementId.InvalidElementId;

        public virtual bool Pinned { get; set; }

        public bool IsValidObject => Document != null && Document.Contains(this);

        public ParameterSet Parameters => new ParameterSet(_parameters);

        internal ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetTypeId()
        {
            return TypeId;
        }

        public virtual ElementId ChangeTypeId(ElementId typeId)
        {
            if (!(Document.GetElement(typeId) is ElementType))
            {
                throw new Exceptions.ArgumentException("The id is not an element type of this document.");
            }
            TypeId = typeId;
            OnTypeChanged();
            return Id;
        }

        internal virtual void OnTypeChanged()
        {
        }

        public Parameter LookupParameter(string name)
        {
            return _parameters.FirstOrDefault(p => p.Definition.Name == name);
        }

        public IList<Parameter> GetOrderedParameters()
        {
            return _parameters.ToList();
        }

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            return _parameters.FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterId);
        }

        public Parameter get_Parameter(Definition definition)
        {
            return _parameters.FirstOrDefault(p => p.Definition == definition) ?? LookupParameter(definition.Name);
        }

        internal Parameter AddParameter(BuiltInParameter id, string name, ParameterType type, object value,
            BuiltInParameterGroup group = BuiltInParameterGroup.PG_CONSTRAINTS, bool readOnly = false, Func<object> computed = null,
            Action<object> assign = null)
        {
            var definition = new InternalDefinition(name, type, id) { ParameterGroup = group };
            var parameter = new Parameter(this, definition, value, readOnly, computed, assign);
            _parameters.RemoveAll(p => p.Definition is InternalDefinition d && d.BuiltInParameter == id && id != BuiltInParameter.INVALID);
            _parameters.Add(parameter);
            return parameter;
        }

        internal Parameter AddParameter(Definition definition)
        {
            var existing = get_Parameter(definition);
            if (existing != null && existing.Definition == definition)
            {
                return existing;
            }
            var parameter = new Parameter(this, definition, null, false);
            _parameters.Add(parameter);
            return parameter;
        }

        internal virtual void OnParameterChanged(Parameter parameter)
        {
        }

        internal virtual void OnLocationChanged()
        {
        }

        internal void SetLocation(Location location)
        {
            location.Owner = this;
            Location = location;
        }

        /// <summary>The box around the element's solid, or around its location and size when it has no solid.</summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view)
        {
            // The view argument is ignored in this stub, so the box is always the model one,
            // whereas Revit gives a view-specific box when a view is passed.
            var solid = BuildSolid();
            if (solid != null)
            {
                return solid.GetBoundingBox();
            }
            var points = GetExtentPoints().ToList();
            if (points.Count == 0)
            {
                return null;
            }
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)),
            };
        }

        /// <summary>Points that bound the element, from its location and size.</summary>
        internal virtual IEnumerable<XYZ> GetExtentPoints()
        {
            if (Location is LocationCurve locationCurve && locationCurve.Curve.IsBound)
            {
                return locationCurve.Curve.Tessellate();
            }
            if (Location is LocationPoint locationPoint)
            {
                return new[] { locationPoint.Point };
            }
            return Enumerable.Empty<XYZ>();
        }

        /// <summary>The element's solid, with references to its faces; null for elements without geometry.</summary>
        public GeometryElement get_Geometry(Options options)
        {
            var solid = BuildSolid();
            if (solid == null)
            {
                return null;
            }
            for (var i = 0; i < solid.Faces.Size; i++)
            {
                // Face references are set here whatever the options say, whereas Revit leaves them
                // null unless Options.ComputeReferences is true.
                solid.Faces.get_Item(i).Reference = new Reference(this, ElementReferenceType.REFERENCE_TYPE_SURFACE, null) { FaceIndex = i };
            }
            return new GeometryElement(new GeometryObject[] { solid });
        }

        public GeometryObject GetGeometryObjectFromReference(Reference reference)
        {
            if (reference == null || reference.ElementId != Id || reference.FaceIndex < 0)
            {
                return null;
            }
            var solid = get_Geometry(new Options())?.OfType<Solid>().FirstOrDefault();
            return solid != null && reference.FaceIndex < solid.Faces.Size ? solid.Faces.get_Item(reference.FaceIndex) : null;
        }

        internal virtual Solid BuildSolid()
        {
            return null;
        }

        /// <summary>A prism over the loop of points running along the path, offsetting it sideways and sweeping up.</summary>
        internal static Solid SweepAlongPath(IList<XYZ> path, System.Func<XYZ, XYZ> sideAt, double left, double right, double bottom, double height)
        {
            if (path.Count < 2 || Math.Abs(left - right) < 1e-9 || height < 1e-9)
            {
                return null;
            }
            var outer = path.Select(p => { var q = p.Add(sideAt(p).Multiply(left)); return new XYZ(q.X, q.Y, bottom); }).ToList();
            var inner = path.Select(p => { var q = p.Add(sideAt(p).Multiply(right)); return new XYZ(q.X, q.Y, bottom); }).Reverse().ToList();
            return new Solid(new List<IList<XYZ>> { outer.Concat(inner).ToList() }, XYZ.BasisZ.Multiply(height));
        }

        /// <summary>The analytical model of a structural framing member; null for other elements.</summary>
        public Structure.AnalyticalModel GetAnalyticalModel()
        {
            return Document.AllElements().OfType<Structure.AnalyticalModel>().FirstOrDefault(m => m.GetElementId() == Id);
        }

        public Entity GetEntity(Schema schema)
        {
            return _entities.TryGetValue(schema.GUID, out var entity) ? entity.Copy() : new Entity();
        }

        public void SetEntity(Entity entity)
        {
            if (entity == null || !entity.IsValid())
            {
                throw new Exceptions.ArgumentException("The entity is not valid.");
            }
            var guid = entity.Schema.GUID;
            var had = _entities.TryGetValue(guid, out var old);
            _entities[guid] = entity.Copy();
            Document.Record(() =>
            {
                if (had)
                {
                    _entities[guid] = old;
                }
                else
                {
                    _entities.Remove(guid);
                }
            });
        }

        public bool DeleteEntity(Schema schema)
        {
            if (!_entities.TryGetValue(schema.GUID, out var old))
            {
                return false;
            }
            _entities.Remove(schema.GUID);
            Document.Record(() => _entities[schema.GUID] = old);
            return true;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Revit's Element does not override ToString, so there it gives the type's full name; this
        /// stub adds the id and the name.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name + " " + Id + " '" + Name + "'";
        }
    }
}

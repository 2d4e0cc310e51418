// Stands in for the host's API (Autodesk.Revit.DB.Part, PartMaker, LinkElementId): a part made from one layer of a
// wall or floor, or from dividing another part, and the element that records the creation or division. A part of a
// straight wall may cover a region of the wall face: a polygon in (distance along the wall, elevation).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Part : Element
    {
        internal Part(Document document, HostObject source, int layerIndex, ElementId partMakerId, IList<UV> region = null,
            ElementId parentPartId = null)
            : base(document, BuiltInCategory.OST_Parts)
        {
            SourceElementId = source.Id;
            LayerIndex = layerIndex;
            PartMakerId = partMakerId;
            Region = region;
            ParentPartId = parentPartId ?? ElementId.InvalidElementId;
            LevelId = source.LevelId;
            var layers = (source.Document.GetElement(source.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure()?.GetLayers();
            if (layers != null && layerIndex < layers.Count)
            {
                MaterialId = layers[layerIndex].MaterialId;
            }
            Name = "Part";
            // The layer the part was made from, counted from 1 at the exterior face as the host shows it.
            AddParameter(BuiltInParameter.DPART_LAYER_INDEX, "Layer Index", ParameterType.Integer, layerIndex + 1,
                BuiltInParameterGroup.PG_CONSTRUCTION, true);
        }

        /// <summary>The wall or floor the part comes from.</summary>
        internal ElementId SourceElementId { get; }

        internal int LayerIndex { get; }

        internal ElementId PartMakerId { get; }

        /// <summary>The part this one was divided from; invalid for a part made from a layer.</summary>
        internal ElementId ParentPartId { get; }

        /// <summary>The covered region of a straight wall's face, in (distance along the wall, elevation); null for all of it.</summary>
        internal IList<UV> Region { get; }

        internal bool IsDivided => Document.AllElements().OfType<Part>().Any(p => p.ParentPartId == Id);

        public ElementId MaterialId { get; internal set; } = ElementId.InvalidElementId;

        public bool Excluded { get; set; }

        /// <summary>The element the part was made from: the parent part of a divided part, else the wall or floor.</summary>
        public ICollection<LinkElementId> GetSourceElementIds()
        {
            return new List<LinkElementId> { new LinkElementId(ParentPartId != ElementId.InvalidElementId ? ParentPartId : SourceElementId) };
        }

        /// <summary>The wall region covered: the given polygon, or the whole face rectangle.</summary>
        internal IList<UV> RegionOn(Wall wall)
        {
            if (Region != null)
            {
                return Region;
            }
            var length = ((LocationCurve)wall.Location).Curve.Length;
            var bottom = wall.BaseElevation;
            var top = bottom + wall.Height;
            return new List<UV> { new UV(0, bottom), new UV(length, bottom), new UV(length, top), new UV(0, top) };
        }

        internal override Solid BuildSolid()
        {
            if (!(Document.GetElement(SourceElementId) is Wall wall))
            {
                return null;
            }
            LayerOffsets(wall, out var outer, out var inner);
            if (Region == null)
            {
                return wall.LayerSolid(outer, inner);
            }
            // A region of a straight wall: the polygon on the layer's exterior face swept through the layer.
            var line = (Line)((LocationCurve)wall.Location).Curve;
            var normal = wall.Orientation;
            var start = line.GetEndPoint(0);
            var loop = Region.Select(uv =>
            {
                var p = start.Add(line.Direction.Multiply(uv.U)).Add(normal.Multiply(outer - wall.LocationLineOffset));
                return new XYZ(p.X, p.Y, uv.V);
            }).ToList();
            return new Solid(new List<IList<XYZ>> { loop }, normal.Multiply(inner - outer));
        }

        private void LayerOffsets(Wall wall, out double outer, out double inner)
        {
            var layers = wall.WallType.GetCompoundStructure().GetLayers();
            outer = wall.Width / 2 - layers.Take(LayerIndex).Sum(l => l.Width);
            inner = outer - layers[LayerIndex].Width;
        }

        internal override IEnumerable<XYZ> GetExtentPoints()
        {
            var solid = BuildSolid();
            if (solid != null)
            {
                var box = solid.GetBoundingBox();
                return new[] { box.Min, box.Max };
            }
            return Document.GetElement(SourceElementId)?.GetExtentPoints() ?? Enumerable.Empty<XYZ>();
        }
    }

    public class PartMaker : Element
    {
        private readonly IList<Curve> _splittingCurves;
        private readonly ElementId _sketchPlaneId;

        internal PartMaker(Document document, ICollection<ElementId> sourceIds, IList<Curve> splittingCurves = null,
            ElementId sketchPlaneId = null)
            : base(document, BuiltInCategory.INVALID)
        {
            SourceIds = sourceIds.ToList();
            _splittingCurves = splittingCurves ?? new List<Curve>();
            _sketchPlaneId = sketchPlaneId ?? ElementId.InvalidElementId;
        }

        internal IList<ElementId> SourceIds { get; }

        public bool IsSourceElement(ElementId id) => SourceIds.Contains(id);
    }

    public class LinkElementId
    {
        public LinkElementId(ElementId hostElementId)
        {
            HostElementId = hostElementId;
        }

        public ElementId HostElementId { get; }
    }
}

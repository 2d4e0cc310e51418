// Stands in for the host's API (Autodesk.Revit.DB.Part, PartMaker, LinkElementId): a part made from one layer of a
// wall or floor, and the element that records the division.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Part : Element
    {
        internal Part(Document document, HostObject source, int layerIndex, ElementId partMakerId)
            : base(document, BuiltInCategory.OST_Parts)
        {
            SourceElementId = source.Id;
            LayerIndex = layerIndex;
            PartMakerId = partMakerId;
            LevelId = source.LevelId;
            OriginalCategoryId = source.Category?.Id ?? ElementId.InvalidElementId;
            var layers = (source.Document.GetElement(source.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure()?.GetLayers();
            if (layers != null && layerIndex < layers.Count)
            {
                MaterialId = layers[layerIndex].MaterialId;
            }
            Name = "Part";
        }

        internal ElementId SourceElementId { get; }

        internal int LayerIndex { get; }

        internal ElementId PartMakerId { get; }

        public ElementId OriginalCategoryId { get; }

        public ElementId MaterialId { get; internal set; } = ElementId.InvalidElementId;

        public bool Excluded { get; set; }

        public bool PartMakerMethodToDivideVolumeFW => false;

        public ICollection<LinkElementId> GetSourceElementIds()
        {
            return new List<LinkElementId> { new LinkElementId(SourceElementId) };
        }

        public ICollection<ElementId> GetSourceElementOriginalCategoryIds()
        {
            return new List<ElementId> { OriginalCategoryId };
        }

        internal override Solid BuildSolid()
        {
            if (Document.GetElement(SourceElementId) is Wall wall)
            {
                LayerOffsets(wall, out var outer, out var inner);
                return wall.LayerSolid(outer, inner);
            }
            return null;
        }

        private void LayerOffsets(Wall wall, out double outer, out double inner)
        {
            var layers = wall.WallType.GetCompoundStructure().GetLayers();
            outer = wall.Width / 2 - layers.Take(LayerIndex).Sum(l => l.Width);
            inner = outer - layers[LayerIndex].Width;
        }

        /// <summary>For a wall: the slab of the wall between this layer's faces.</summary>
        internal override IEnumerable<XYZ> GetExtentPoints()
        {
            if (!(Document.GetElement(SourceElementId) is Wall wall))
            {
                return Document.GetElement(SourceElementId)?.GetExtentPoints() ?? Enumerable.Empty<XYZ>();
            }
            var layers = wall.WallType.GetCompoundStructure().GetLayers();
            var fromExterior = layers.Take(LayerIndex).Sum(l => l.Width);
            var outer = wall.Width / 2 - fromExterior;
            var inner = outer - layers[LayerIndex].Width;
            var normal = wall.Orientation;
            var bottom = wall.BaseElevation;
            var top = bottom + wall.Height;
            var points = new List<XYZ>();
            foreach (var p in ((LocationCurve)wall.Location).Curve.Tessellate())
            {
                foreach (var offset in new[] { outer, inner })
                {
                    var q = p.Add(normal.Multiply(offset));
                    points.Add(new XYZ(q.X, q.Y, bottom));
                    points.Add(new XYZ(q.X, q.Y, top));
                }
            }
            return points;
        }
    }

    public class PartMaker : Element
    {
        internal PartMaker(Document document, ICollection<ElementId> sourceIds)
            : base(document, BuiltInCategory.INVALID)
        {
            SourceIds = sourceIds.ToList();
        }

        internal IList<ElementId> SourceIds { get; }

        public bool IsSourceElement(ElementId id) => SourceIds.Contains(id);

        public ICollection<LinkElementId> GetSourceElementIds()
        {
            return SourceIds.Select(id => new LinkElementId(id)).ToList();
        }
    }

    public class LinkElementId
    {
        public LinkElementId(ElementId hostElementId)
        {
            HostElementId = hostElementId;
        }

        public ElementId HostElementId { get; }

        public ElementId LinkInstanceId => ElementId.InvalidElementId;

        public ElementId LinkedElementId => ElementId.InvalidElementId;
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// One layer of a host in the CDT export: the parsed layer, its members, the sub-frames taken
    /// out of it (main frame only), the nailing lines of a sheathing layer and the nails of a
    /// siding layer. A layer without a parsed layer (or with no compound structure layer in it)
    /// is virtual: it only keeps the layer order and is not written.
    /// </summary>
    public class LayerM
    {
        public LayerM(LayeredHostM parentHost, IParsedLayer parsedHostLayer)
        {
            ParentHost = parentHost;
            ParsedHostLayer = parsedHostLayer;
        }

        public LayeredHostM ParentHost { get; }

        public IParsedLayer ParsedHostLayer { get; }

        public bool IsVirtualLayer => ParsedHostLayer?.Layers == null || ParsedHostLayer.Layers.Count == 0;

        public int LayerIndex => ParsedHostLayer?.LayerIndex ?? -1;

        /// <summary>
        /// The compound structure layer of the first sub-layer; null for a virtual layer.
        /// </summary>
        public CompoundStructureLayerInfo CompoundLayerInfo =>
            IsVirtualLayer ? null : ParsedHostLayer.Layers[0].CompoundLayerStructureInfo;

        /// <summary>
        /// The host's planes the layer's points are measured from.
        /// </summary>
        public BoundingPlanes ParentBP => ParentHost.ParentBP;

        public List<MemberM> Members { get; } = new List<MemberM>();

        public List<SubFrameM> SubFrames { get; } = new List<SubFrameM>();

        /// <summary>
        /// The nailing lines of a sheathing or panel layer, in model coordinates.
        /// </summary>
        public List<Curve> NailCurves { get; } = new List<Curve>();

        /// <summary>
        /// The nails of a siding layer: head point, point where the nail enters the member behind,
        /// and the siding board it holds.
        /// </summary>
        public List<System.Tuple<XYZ, XYZ, MemberM>> SidingNails { get; } = new List<System.Tuple<XYZ, XYZ, MemberM>>();

        /// <summary>
        /// The nailing settings of a sheathing layer; set when its nailing lines are calculated.
        /// </summary>
        public SheathingLayerConfig CurrentLayerConfig { get; set; }

        /// <summary>
        /// What the layer is. With byMembers the kind most of its members are decides (a layer
        /// without members falls back to its sub-layers); otherwise the kind most of its sub-layers
        /// are, the first sub-layer winning a tie.
        /// </summary>
        public LayerDesignationType DefineLayerType(bool byMembers)
        {
            if (byMembers && Members.Any())
            {
                var byKind = Members
                    .Select(m => DesignationOf(m.MemberType))
                    .Where(d => d.HasValue)
                    .GroupBy(d => d.Value)
                    .OrderByDescending(g => g.Count())
                    .FirstOrDefault();
                if (byKind != null)
                {
                    return byKind.Key;
                }
            }

            if (IsVirtualLayer)
            {
                return LayerDesignationType.MainFrame;
            }

            var designations = ParsedHostLayer.Layers.Select(l => l.LayerDesignation).ToList();
            var most = designations.GroupBy(d => d).Max(g => g.Count());
            return designations.First(d => designations.Count(x => x == d) == most);
        }

        /// <summary>
        /// The comment written under the layer's tag: the name of the layer's material, or empty
        /// when it has none.
        /// </summary>
        public string GetLayerComment()
        {
            var layer = CompoundLayerInfo?.Layer;
            if (layer == null || layer.MaterialId == null || layer.MaterialId == ElementId.InvalidElementId)
            {
                return string.Empty;
            }

            var doc = ParentHost.FramedHost.Frame.HostElement.Document;
            return doc?.GetElement(layer.MaterialId)?.Name ?? string.Empty;
        }

        private static LayerDesignationType? DesignationOf(ComponentType type)
        {
            switch (type)
            {
                case ComponentType.BottomStud:
                case ComponentType.TopStud:
                case ComponentType.VerticalStud:
                case ComponentType.HorizontalStud:
                case ComponentType.AngularStud:
                    return LayerDesignationType.MainFrame;
                case ComponentType.VerticalNailer:
                    return LayerDesignationType.VerticalNailer;
                case ComponentType.HorizontalNailer:
                    return LayerDesignationType.HorizontalNailer;
                case ComponentType.VerticalSiding:
                    return LayerDesignationType.VerticalSiding;
                case ComponentType.HorizontalSiding:
                    return LayerDesignationType.HorizontalSiding;
                case ComponentType.Sheathing:
                    return LayerDesignationType.Sheathing;
                case ComponentType.Panel:
                    return LayerDesignationType.Panel;
                case ComponentType.Insulation:
                    return LayerDesignationType.Insulation;
                case ComponentType.Membrane:
                    return LayerDesignationType.Membrane;
                default:
                    return null;
            }
        }
    }
}

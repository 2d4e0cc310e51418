using MideLia.CompoundStructureExtensions.Classes;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts
{
    /// <summary>
    /// A layer of a host's compound structure with the framing configuration linked to it (its
    /// layer kind and the sheathing or paneling configuration assigned).
    /// </summary>
    public class CompoundStructureLayerWithLinkInfo
    {
        public CompoundStructureLayerWithLinkInfo(CompoundStructureLayerInfo layer, HostObjectLayerConfigVM layerWithLinkInfo)
        {
            Layer = layer;
            LayerWithLinkInfo = layerWithLinkInfo;
        }

        public CompoundStructureLayerInfo Layer { get; }

        public HostObjectLayerConfigVM LayerWithLinkInfo { get; }
    }
}

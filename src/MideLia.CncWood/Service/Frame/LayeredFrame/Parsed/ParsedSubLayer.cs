using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// One layer of the host's compound structure inside a parsed layer: what it is, the plane it
    /// lies in (PI, its face towards the core), the compound structure layer with where it lies,
    /// and the frames built in it (for frame, nailer and siding layers).
    /// </summary>
    public class ParsedSubLayer
    {
        public ParsedSubLayer(LayerDesignationType layerDesignation, Plane pi,
            CompoundStructureLayerInfo compoundLayerStructureInfo, List<TotalFrame> layerTotalFrames)
        {
            LayerDesignation = layerDesignation;
            PI = pi;
            CompoundLayerStructureInfo = compoundLayerStructureInfo;
            LayerTotalFrames = layerTotalFrames;
        }

        public LayerDesignationType LayerDesignation { get; }

        public Plane PI { get; }

        public CompoundStructureLayerInfo CompoundLayerStructureInfo { get; }

        /// <summary>
        /// The frames of the layer; null for layers without frames (sheathing, insulation).
        /// </summary>
        public List<TotalFrame> LayerTotalFrames { get; }
    }
}

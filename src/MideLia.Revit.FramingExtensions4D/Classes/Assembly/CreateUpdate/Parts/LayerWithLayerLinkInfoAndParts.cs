using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts
{
    /// <summary>
    /// A sheathing or paneling layer of a host, with its linked configuration and the parts made
    /// of it.
    /// </summary>
    public class LayerWithLayerLinkInfoAndParts
    {
        public LayerWithLayerLinkInfoAndParts(CompoundStructureLayerWithLinkInfo layerWithLinkInfo, List<Part> parts)
        {
            LayerWithLinkInfo = layerWithLinkInfo;
            Parts = parts ?? new List<Part>();
        }

        public CompoundStructureLayerWithLinkInfo LayerWithLinkInfo { get; }

        public List<Part> Parts { get; }
    }
}

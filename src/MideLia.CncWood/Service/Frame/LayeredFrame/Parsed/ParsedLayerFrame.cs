using System.Collections.Generic;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace MideLia.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// A parsed layer made of single members: the main frame, battens, nailers or sidings. Its
    /// sub-layers are the compound structure layers it covers, the first one deciding what the
    /// layer is.
    /// </summary>
    public class ParsedLayerFrame : IParsedLayer
    {
        public ParsedLayerFrame(int layerIndex, List<ParsedSubLayer> layers, List<IParsedBeamWithCuts> parsedBeams)
        {
            LayerIndex = layerIndex;
            Layers = layers ?? new List<ParsedSubLayer>();
            ParsedBeams = parsedBeams ?? new List<IParsedBeamWithCuts>();
        }

        public int LayerIndex { get; }

        public List<ParsedSubLayer> Layers { get; }

        public List<IParsedBeamWithCuts> ParsedBeams { get; }
    }
}

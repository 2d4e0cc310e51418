using System.Collections.Generic;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace MideLia.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// One parsed layer of a framed host: its index in the host's layer order, the compound
    /// structure layers it covers (the first one decides what the layer is) and the beams of the
    /// layer with their cuts.
    /// </summary>
    public interface IParsedLayer
    {
        int LayerIndex { get; }

        List<ParsedSubLayer> Layers { get; }

        List<IParsedBeamWithCuts> ParsedBeams { get; }
    }
}

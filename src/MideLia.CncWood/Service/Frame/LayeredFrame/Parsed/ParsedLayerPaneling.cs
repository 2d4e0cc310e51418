using System.Collections.Generic;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace MideLia.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// A parsed sheathing or panel layer: its panels (as parsed members), the outline of each
    /// panel (PanelingContours) and the outline of the whole layer (LayerMainContour, null when
    /// the layer has no single outline). The trimming of the layer is cut along these outlines.
    /// </summary>
    public class ParsedLayerPaneling : IParsedLayer
    {
        public ParsedLayerPaneling(int layerIndex, List<ParsedSubLayer> layers, List<IParsedBeamWithCuts> parsedBeams,
            List<ContourAnalyzerByVectors> panelingContours, ContourAnalyzerByVectors layerMainContour)
        {
            LayerIndex = layerIndex;
            Layers = layers ?? new List<ParsedSubLayer>();
            ParsedBeams = parsedBeams ?? new List<IParsedBeamWithCuts>();
            PanelingContours = panelingContours ?? new List<ContourAnalyzerByVectors>();
            LayerMainContour = layerMainContour;
        }

        public int LayerIndex { get; }

        public List<ParsedSubLayer> Layers { get; }

        public List<IParsedBeamWithCuts> ParsedBeams { get; }

        public List<ContourAnalyzerByVectors> PanelingContours { get; }

        public ContourAnalyzerByVectors LayerMainContour { get; }
    }
}

using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace MideLia.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    /// <summary>
    /// A beam to turn into a BTLx part, with the layer and the framed host it belongs to.
    /// </summary>
    public class BeamAsPartProviderArgs
    {
        public BeamAsPartProviderArgs(IParsedHost frame, IParsedLayer layer, IParsedBeamWithCuts beam)
        {
            Frame = frame;
            Layer = layer;
            Beam = beam;
        }

        public IParsedHost Frame { get; }

        public IParsedLayer Layer { get; }

        public IParsedBeamWithCuts Beam { get; }
    }
}

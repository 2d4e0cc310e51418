using System.Collections.Generic;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// One layer of a host as the WUP machine works it: the parsed layer, where it lies, its
    /// thickness (internal units) and the operations gathered for it in machine order.
    /// </summary>
    public class HostLayer
    {
        public HostLayer(IParsedLayer parsedLayer, LayerType layerType, double thickness)
        {
            ParsedLayer = parsedLayer;
            LayerType = layerType;
            Thickness = thickness;
        }

        public IParsedLayer ParsedLayer { get; }

        public LayerType LayerType { get; }

        public double Thickness { get; }

        public List<ComponentOperation> Operations { get; } = new List<ComponentOperation>();
    }
}

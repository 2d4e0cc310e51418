using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// One trimming curve and the neighbouring sheathing layers it is cut through in one pass:
    /// the layer it was found on first, then the layers whose equal curves were joined to it
    /// (CombinedCurves).
    /// </summary>
    public class CurveAndLayers
    {
        public Curve TrimCurve { get; set; }

        public List<HostLayer> Layers { get; } = new List<HostLayer>();

        public List<ParsedLayerPaneling> PanelingLayers { get; } = new List<ParsedLayerPaneling>();

        public List<Curve> CombinedCurves { get; } = new List<Curve>();

        /// <summary>
        /// The cut goes through every joined layer, so its depth is their thicknesses together
        /// (internal units).
        /// </summary>
        public double Depth => Layers.Where(l => l != null).Sum(l => l.Thickness);
    }
}

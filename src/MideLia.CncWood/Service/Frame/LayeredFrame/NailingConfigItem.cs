using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;

namespace MideLia.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// One per-layer value of the sheathing nailing: which value it is and its value for each
    /// sheathing layer, the first for sheathing layer 1 (the one on the frame).
    /// </summary>
    public class NailingConfigItem
    {
        public NailingLineOffsetType NailingOffsetType { get; set; }

        public List<double> Values { get; set; } = new List<double>();

        /// <summary>
        /// The value for the given sheathing layer number (1 is the layer on the frame). Layers
        /// beyond the values given take the last value; 0 when no value is given.
        /// </summary>
        public double GetValueForLayer(int sheathingLayerNumber)
        {
            if (Values == null || Values.Count == 0)
            {
                return 0.0;
            }

            var index = sheathingLayerNumber - 1;
            if (index < 0)
            {
                index = 0;
            }

            return index < Values.Count ? Values[index] : Values[Values.Count - 1];
        }
    }
}

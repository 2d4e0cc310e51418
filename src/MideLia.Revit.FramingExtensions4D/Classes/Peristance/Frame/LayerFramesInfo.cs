using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Peristance.Frame
{
    /// <summary>
    /// The layers of a framed element that carry a stored frame, by their layer keys
    /// (HostObjectLayerForConfig.Key).
    /// </summary>
    public class LayerFramesInfo
    {
        public List<string> FramedLayers { get; set; } = new List<string>();

        /// <summary>Adds the layer once.</summary>
        public void Add(HostObjectLayerForConfig layer)
        {
            if (layer != null && !FramedLayers.Contains(layer.Key))
            {
                FramedLayers.Add(layer.Key);
            }
        }

        /// <summary>Removes the layer; false when it was not listed.</summary>
        public bool Remove(HostObjectLayerForConfig layer)
        {
            return layer != null && FramedLayers.Remove(layer.Key);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// A framed host (wall, floor, roof or part) with the frames of its layers that a command
    /// works on: all of them, or only the ones picked.
    /// </summary>
    public class WallAndFrames
    {
        /// <summary>
        /// A host with no frames yet; frames are added to Frames.
        /// </summary>
        public WallAndFrames(FramingHost frameHost)
        {
            FrameHost = frameHost;
            Frames = new List<TotalFrame>();
        }

        public FramingHost FrameHost { get; set; }

        public List<TotalFrame> Frames { get; set; }

        /// <summary>
        /// The host with the one frame given.
        /// </summary>
        public static WallAndFrames Get(FramingHost frameHost, TotalFrame frame)
        {
            var result = new WallAndFrames(frameHost);
            result.AddFrame(frame);
            return result;
        }

        /// <summary>
        /// Adds the frame unless it is null or already listed.
        /// </summary>
        public void AddFrame(TotalFrame frame)
        {
            if (frame != null && !Frames.Contains(frame))
            {
                Frames.Add(frame);
            }
        }

        /// <summary>
        /// The frame of the given layer of the host, or null when no frame is in that layer.
        /// </summary>
        public TotalFrame GetLayerFrame(Document doc, CompoundStructureLayerInfo layer)
        {
            if (layer == null)
            {
                return null;
            }
            return Frames.FirstOrDefault(x => x != null && LayerComparer.IsEqual(doc, x.LayerInfo?.MainLayer, layer));
        }
    }
}

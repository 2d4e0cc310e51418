/*
 * Bundles a framing host, the frame to split by, and a flag that tells whether that frame lies in
 * the same layer as the parts. The constructor only stores the three values, and all of them stay
 * settable afterwards.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SplitByFrame
    {
        public FramingHost FrameHost { get; set; }

        public TotalFrame Frame { get; set; }
        public bool FrameIsInSameLayerAsParts { get; set; }

        public SplitByFrame(FramingHost frameHost, TotalFrame splitByFrame, bool frameIsInSameLayerAsParts)
        {
            FrameHost = frameHost;
            Frame = splitByFrame;
            FrameIsInSameLayerAsParts = frameIsInSameLayerAsParts;
        }
    }
}

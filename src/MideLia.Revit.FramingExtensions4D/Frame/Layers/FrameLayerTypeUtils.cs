namespace MideLia.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// The groups of layer kinds the framing treats alike.
    /// </summary>
    public static class FrameLayerTypeUtils
    {
        /// <summary>
        /// Sheathing of either kind.
        /// </summary>
        public static bool IsSheathing(this FrameLayerType layerType)
        {
            return layerType == FrameLayerType.Sheeting || layerType == FrameLayerType.Sheeting2;
        }

        public static bool IsSheathingOrPaneling(this FrameLayerType layerType)
        {
            return layerType.IsSheathing() || layerType == FrameLayerType.Paneling;
        }

        /// <summary>
        /// Horizontal or vertical siding.
        /// </summary>
        public static bool IsSiding(this FrameLayerType layerType)
        {
            return layerType == FrameLayerType.Siding || layerType == FrameLayerType.VerticalSiding;
        }

        public static bool IsSecomdaryFrame(this FrameLayerType layerType)
        {
            return layerType == FrameLayerType.SecondaryFrame;
        }
    }
}

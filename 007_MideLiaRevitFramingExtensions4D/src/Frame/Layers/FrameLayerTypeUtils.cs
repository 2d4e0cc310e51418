namespace MideLia.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// Groups of frame layer kinds.
    /// </summary>
    public static class FrameLayerTypeUtils
    {
        /// <summary>
        /// The sheathing layers: the first and the second sheathing kind.
        /// </summary>
        public static bool IsSheathing(this FrameLayerType layerType)
        {
            return layerType == FrameLayerType.Sheeting || layerType == FrameLayerType.Sheeting2;
        }
    }
}

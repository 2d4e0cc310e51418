namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// What a skylight-like opening in a sloped frame is measured with: the framed layer's width,
    /// the slope of the host and the distance from the layer's bottom to the top of the layer
    /// the opening is measured at.
    /// </summary>
    public class SkylightOpeningData
    {
        public double CurrentLayerWidth { get; set; }

        public double FrameHostSlope { get; set; }

        public double DistanceFromCurrentBottomToMeasureLayerTop { get; set; }
    }
}

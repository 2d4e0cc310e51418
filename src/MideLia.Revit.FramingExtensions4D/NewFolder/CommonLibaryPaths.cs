namespace MideLia.Revit.FramingExtensions4D.NewFolder
{
    /// <summary>
    /// File names of the families the tool loads from its content library.
    /// </summary>
    public static class CommonLibaryPaths
    {
        /// <summary>
        /// The grid annotation family (type "Grid") in the metric library.
        /// </summary>
        public const string GridDimensionFileNameMetric = "Grid Dimension Metric.rfa";

        /// <summary>
        /// The grid annotation family (type "Grid") in the imperial library.
        /// </summary>
        public const string GridDimensionFileNameImperial = "Grid Dimension Imperial.rfa";

        /// <summary>
        /// The grid annotation family of the workshop library of the framing tool.
        /// </summary>
        public const string GridDimensionFileName = "Grid Dimension.rfa";
    }
}

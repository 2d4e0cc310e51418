namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// The rebar dimensioning settings: bars parallel and perpendicular to the view plane,
    /// parallel bar sets, single bars, and the common placement in the view.
    /// </summary>
    public class RebarDimensioningSettings
    {
        public RebarDimensionSettings ParallelToViewPlane { get; set; } = new RebarDimensionSettings();

        public RebarDimensionSettings PerpendicularToViewPlane { get; set; } = new RebarDimensionSettings();

        public RebarDimensionSettings ParallelBarSetsInView { get; set; } = new RebarDimensionSettings();

        public RebarSingleBarSettings SingleBarInView { get; set; } = new RebarSingleBarSettings();

        public RebarCommonDimensioningSettings CommonDimensioningInView { get; set; } = new RebarCommonDimensioningSettings();
    }
}

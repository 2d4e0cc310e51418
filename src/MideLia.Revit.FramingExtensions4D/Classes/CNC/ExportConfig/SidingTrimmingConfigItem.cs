namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Whether one kind of siding trimming (TrimmingType) is done, and the saw tilt in degrees.
    /// </summary>
    public class SidingTrimmingConfigItem
    {
        public SidingTrimmingConfigItem()
        {
        }

        public SidingTrimmingConfigItem(SidingTrimmingType trimmingType)
        {
            TrimmingType = trimmingType;
        }

        public SidingTrimmingType TrimmingType { get; set; }

        public bool Perform { get; set; }

        public double TiltAngle { get; set; }
    }
}

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How one kind of sheathing trimming (TrimmingType) is machined: whether it is done, the
    /// machine's control code and command (PSG or PAF), the saw tilt, and whether the trimming
    /// curves of this kind are joined across neighbouring sheathing layers.
    /// </summary>
    public class SheetingTrimmingConfigItem
    {
        public SheetingTrimmingConfigItem()
        {
        }

        public SheetingTrimmingConfigItem(SheetingTrimmingType trimmingType)
        {
            TrimmingType = trimmingType;
        }

        public SheetingTrimmingType TrimmingType { get; set; }

        public bool Perform { get; set; }

        public int ControlCode { get; set; }

        public TrimmingOperationType CommandCode { get; set; } = TrimmingOperationType.PSG;

        /// <summary>
        /// Saw tilt in degrees.
        /// </summary>
        public double TiltAngle { get; set; }

        public bool CombineTrimmingBetweenLayers { get; set; }

        /// <summary>
        /// Whether other machines its trimming the same way (same kind, on/off, codes, tilt), so
        /// the curves of both layers can be cut in one pass.
        /// </summary>
        public bool AreConfigItemEqual(SheetingTrimmingConfigItem other)
        {
            return other != null
                   && other.TrimmingType == TrimmingType
                   && other.Perform == Perform
                   && other.ControlCode == ControlCode
                   && other.CommandCode == CommandCode
                   && System.Math.Abs(other.TiltAngle - TiltAngle) < 1e-9;
        }
    }
}

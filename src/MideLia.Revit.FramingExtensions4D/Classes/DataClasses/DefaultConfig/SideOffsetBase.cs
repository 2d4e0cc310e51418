namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Offsets of a member end from the end of its host (first and second end, in feet), and
    /// whether they are to be recalculated by the angle of the connection or of the bisecting
    /// line at a joined end.
    /// </summary>
    public class SideOffsetBase
    {
        public double OffsetFirst { get; set; }

        public double OffsetSecond { get; set; }

        public bool RecalculateOffsetByConnectionAngle { get; set; }

        public bool RecalculateOffsetByBisectionAngle { get; set; }

        /// <summary>
        /// The offset of the first or the second end.
        /// </summary>
        public double GetOffset(bool first)
        {
            return first ? OffsetFirst : OffsetSecond;
        }

        public SideOffsetBase Clone()
        {
            return (SideOffsetBase)MemberwiseClone();
        }
    }
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// One end of a frame at a V (angled) join: whether it is a V join, whether the plates there
    /// are mitered, and the angle between the two walls.
    /// </summary>
    public class VJoinEndInfo
    {
        public bool IsVJoin { get; set; }

        public bool IsMittered { get; set; }

        public double Angle { get; set; }
    }
}

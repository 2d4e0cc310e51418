namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// What a profile node knows about an upright (perpendicular) segment meeting it: which side is
    /// upright and whether the left segment must keep its full length at the joint.
    /// </summary>
    public class PerpendicularSegmentsProfileNodeData
    {
        public bool LeftSegmentIsPerpendicular { get; set; }

        public bool RightSegmentIsPerpendicular { get; set; }

        public bool LeftSegmentMustRemainUnshorthened { get; set; }
    }
}

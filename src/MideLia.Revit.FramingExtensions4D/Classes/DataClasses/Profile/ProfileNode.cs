using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// A node of a plate profile: the point where two profile segments meet. It links the
    /// segment on its left and the one on its right by UID and carries the ridge placed there.
    /// </summary>
    public class ProfileNode
    {
        public ProfileNode()
        {
        }

        public string UID { get; set; }

        public int Number { get; set; }

        /// <summary>
        /// Offset of the profile axis at this node from the frame's base plane (DL on the left
        /// side, DR on the right side).
        /// </summary>
        public double DLR { get; set; }

        public string LeftSegmentUID { get; set; }

        public string RightSegmentUID { get; set; }

        /// <summary>
        /// Half of the angle between the two segments, used to cut a vertical stud under the node.
        /// </summary>
        public double HalfPitchForVertical { get; set; }

        /// <summary>
        /// True when a segment at the node stands upright, so a vertical stud is needed there.
        /// </summary>
        public bool NeedsVerticalStud { get; set; }

        public Ridge Ridge { get; set; }

        [XmlIgnore]
        public bool IsHighestRidge { get; set; }

        [XmlIgnore]
        public PerpendicularSegmentsProfileNodeData PerpendicularInfo { get; set; }
    }
}

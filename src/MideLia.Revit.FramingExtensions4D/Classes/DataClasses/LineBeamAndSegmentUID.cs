using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A frame member's line with the segment it belongs to, the placed member (by UniqueId) and
    /// the kind of member.
    /// </summary>
    public class LineBeamAndSegmentUID
    {
        /// <summary>
        /// For the frame's XML (a brace's picked ends keep the segment and member by UniqueId).
        /// </summary>
        public LineBeamAndSegmentUID()
        {
        }

        public LineBeamAndSegmentUID(Line segmentLine, string segmentUID, Element beam, StudType typeOfStud = StudType.INVALID)
        {
            SegmentLine = segmentLine;
            SegmentUID = segmentUID;
            SegmentBeamUID = beam?.UniqueId;
            SegmentBeam = beam as FamilyInstance;
            TypeOfStud = typeOfStud;
        }

        [System.Xml.Serialization.XmlIgnore]
        public Line SegmentLine { get; set; }

        public string SegmentUID { get; set; }

        public string SegmentBeamUID { get; set; }

        /// <summary>
        /// The placed member itself, or null when the line has none.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public FamilyInstance SegmentBeam { get; set; }

        public StudType TypeOfStud { get; set; }
    }
}

using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// An added support stud: an added stud standing between two segments of the frame (its
    /// bottom on the start segment, its top under the end segment).
    /// </summary>
    public class AdditionalVerticalAdditionalStudCreateData : AdditionalVerticalCreateData
    {
        /// <summary>
        /// The segment the stud stands on (found again on each update, not stored).
        /// </summary>
        [XmlIgnore]
        public LineBeamAndSegmentUID StartSegment { get; set; }

        /// <summary>
        /// The segment the stud reaches up to (found again on each update, not stored).
        /// </summary>
        [XmlIgnore]
        public LineBeamAndSegmentUID EndSegment { get; set; }

        /// <summary>
        /// How the support stud and the members it crosses cut each other.
        /// </summary>
        public BridgingCutType CutType { get; set; }
    }
}

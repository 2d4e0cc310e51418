using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Split;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Why a stud stands at a plate split and on which side of it: kept on the stud's framing
    /// beam, with the automatic split or frame end split settings that made the split.
    /// </summary>
    [XmlInclude(typeof(TJoinGapSplitInfo))]
    public class StudsSplitsPlateInfo
    {
        public SplitReasons SplitReason { get; set; }

        /// <summary>
        /// The stud stands at the start of the split (else at its end).
        /// </summary>
        public bool SplitsAtStart { get; set; }

        public AutoSplitPlateData AutoPlateSplitData { get; set; }

        public FrameJoinSplitData FrameEndSplitData { get; set; }
    }
}

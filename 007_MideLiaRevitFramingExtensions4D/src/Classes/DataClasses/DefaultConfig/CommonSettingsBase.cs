using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The wall-wide settings of a framing configuration: the side offsets of the frame and the
    /// older ridge stud counts (read only to build <see cref="FrameRidgeSettings"/> from them).
    /// The editor shows them as rule parameters and reads them back from there.
    /// </summary>
    public class CommonSettingsBase
    {
        public const string LeftOffsetRuleName = "LeftOffset";

        public const string RightOffsetRuleName = "RightOffset";

        public double LeftOffset { get; set; }

        public double RightOffset { get; set; }

        /// <summary>
        /// Ridge stud counts as older configurations stored them.
        /// </summary>
        public InsertRidgeStudsSettings RidgeSettings { get; set; }

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; } = new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// Takes the side offsets from the "LeftOffset" and "RightOffset" rows; a missing row
        /// keeps the value held.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            LeftOffset = ReadLength(doc, LeftOffsetRuleName, LeftOffset);
            RightOffset = ReadLength(doc, RightOffsetRuleName, RightOffset);
        }

        private double ReadLength(Document doc, string ruleName, double current)
        {
            var rule = RuleParameters?.FirstOrDefault(x => x.Name == ruleName);
            return rule == null ? current : rule.GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, current);
        }
    }
}

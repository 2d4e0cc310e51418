using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The wall-wide settings of a framing configuration: the side offsets of the frame and the
    /// older ridge stud counts (read only to build <see cref="FrameRidgeSettings"/> from them).
    /// The editor shows them as rule parameters (in the wall framing tab of a whole
    /// configuration) and reads them back from there.
    /// </summary>
    public class CommonSettingsBase : RuleParameterProviderBase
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
        /// The "LeftOffset" and "RightOffset" rows (lengths).
        /// </summary>
        public void CreateRuleParameters(Document doc)
        {
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSideOffsets", "Side offsets");
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                new RuleParameterExtended(doc, LeftOffsetRuleName, FramingLocalizationUtils.GetString("globalCaptionLeftOffset", "Left offset"),
                    UnitType.UT_Length, LeftOffset, "", true, false, GroupName),
                new RuleParameterExtended(doc, RightOffsetRuleName, FramingLocalizationUtils.GetString("globalCaptionRightOffset", "Right offset"),
                    UnitType.UT_Length, RightOffset, "", true, false, GroupName)
            };
        }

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

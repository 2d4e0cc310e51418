using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Offsets of the frame from the top and bottom of its host, straight and along a slope
    /// (feet; positive moves the frame edge inwards). The grid rows are named GroupName +
    /// "TopOffset", "BottomOffset", "TopSlopedOffset" and "BottomSlopedOffset", shown in the
    /// wall framing tab of a whole configuration.
    /// </summary>
    public class WallFrameOffsetInfo : RuleParameterProviderBase
    {
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

        public WallFrameOffsetInfo()
        {
            GroupName = "Offsets";
        }

        public double TopOffset { get; set; }

        public double BottomOffset { get; set; }

        public double TopSlopedOffset { get; set; }

        public double BottomSlopedOffset { get; set; }

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set => _ruleParameters = value;
        }

        /// <summary>
        /// New settings without offsets.
        /// </summary>
        public static WallFrameOffsetInfo GetConfig()
        {
            return new WallFrameOffsetInfo();
        }

        /// <summary>
        /// Takes the offsets of a frame.
        /// </summary>
        public void CopyFrom(CommonFrameInfo frameInfo)
        {
            if (frameInfo == null)
            {
                return;
            }
            TopOffset = frameInfo.TopOffset;
            BottomOffset = frameInfo.BottomOffset;
            TopSlopedOffset = frameInfo.TopSlopedOffset;
            BottomSlopedOffset = frameInfo.BottomSlopedOffset;
        }

        /// <summary>
        /// Gives the offsets to a frame.
        /// </summary>
        public void CopyTo(CommonFrameInfo frameInfo)
        {
            if (frameInfo == null)
            {
                return;
            }
            frameInfo.TopOffset = TopOffset;
            frameInfo.BottomOffset = BottomOffset;
            frameInfo.TopSlopedOffset = TopSlopedOffset;
            frameInfo.BottomSlopedOffset = BottomSlopedOffset;
        }

        public void CreateRuleParameters(Document doc, string groupIdent)
        {
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionOffsets", "Offsets");
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                Length(doc, "TopOffset", groupIdent + FramingLocalizationUtils.GetString("globalCaptionTopOffset", "Top offset"), TopOffset),
                Length(doc, "BottomOffset", groupIdent + FramingLocalizationUtils.GetString("globalCaptionBottomOffset", "Bottom offset"), BottomOffset),
                Length(doc, "TopSlopedOffset", groupIdent + FramingLocalizationUtils.GetString("globalCaptionTopSlopedOffset", "Top sloped offset"), TopSlopedOffset),
                Length(doc, "BottomSlopedOffset", groupIdent + FramingLocalizationUtils.GetString("globalCaptionBottomSlopedOffset", "Bottom sloped offset"), BottomSlopedOffset)
            };
        }

        /// <summary>
        /// Reads the rows back; missing rows leave their value.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            TopOffset = _ruleParameters.UpdateDoubleLength(GroupName + "TopOffset", doc, TopOffset);
            BottomOffset = _ruleParameters.UpdateDoubleLength(GroupName + "BottomOffset", doc, BottomOffset);
            TopSlopedOffset = _ruleParameters.UpdateDoubleLength(GroupName + "TopSlopedOffset", doc, TopSlopedOffset);
            BottomSlopedOffset = _ruleParameters.UpdateDoubleLength(GroupName + "BottomSlopedOffset", doc, BottomSlopedOffset);
        }

        private RuleParameterExtended Length(Document doc, string name, string caption, double value)
        {
            return new RuleParameterExtended(doc, GroupName + name, caption, UnitType.UT_Length, value, "", true, false, GroupName);
        }
    }
}

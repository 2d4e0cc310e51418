using System;
using System.ComponentModel;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel
{
    /// <summary>
    /// The tab of a stud split: the split height and the gap, in the document's units. Each edit
    /// checks the values and enables the form's OK button only for a valid split;
    /// UpdateFromRuleParameters writes the rows back to the settings.
    /// </summary>
    public class SplitStudSettingsVm : RuleParameterProviderBase
    {
        public const string SplitHeightRuleName = "ruleSplitHeight";
        public const string GapRuleName = "ruleSplitGap";

        private readonly StudSplitSettings _settings;
        private readonly Action<bool> _okButtonAssigner;
        private Document _doc;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

        public SplitStudSettingsVm(StudSplitSettings settings, string displayName, Action<bool> okButtonAssigner)
        {
            _settings = settings;
            _okButtonAssigner = okButtonAssigner;
            GroupName = "StudSplit";
            StudsType = StudType.VerticalStud;
            DisplayName = displayName;
        }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set { _ruleParameters = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Builds the rows; when a split of a placed stud is modified the gap it was made with
        /// stays, so its row is read-only.
        /// </summary>
        public void CreateRuleParameters(Document doc, FormShowReason formShowReason)
        {
            _doc = doc;
            _ruleParameters.Add(new RuleParameterExtended(doc, SplitHeightRuleName,
                FramingLocalizationUtils.GetString("globalCaptionSplitHeight", "Split height"), UnitType.UT_Length,
                _settings.SplitHeight, "", true, false, GroupName));
            var gap = new RuleParameterExtended(doc, GapRuleName,
                FramingLocalizationUtils.GetString("globalCaptionGap", "Gap"), UnitType.UT_Length,
                _settings.Gap, "", true, false, GroupName);
            gap.ReadOnly = formShowReason == FormShowReason.ModifyInstanceConfiguration;
            _ruleParameters.Add(gap);
            _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            _okButtonAssigner?.Invoke(StudSplitSettings.IsValid(_settings.SplitHeight, _settings.Gap));
        }

        public void UpdateFromRuleParameters()
        {
            _settings.SplitHeight = _ruleParameters.UpdateDoubleLength(SplitHeightRuleName, _doc, _settings.SplitHeight);
            _settings.Gap = _ruleParameters.UpdateDoubleLength(GapRuleName, _doc, _settings.Gap);
        }

        private void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            var height = _ruleParameters.UpdateDoubleLength(SplitHeightRuleName, _doc, double.NaN);
            var gap = _ruleParameters.UpdateDoubleLength(GapRuleName, _doc, double.NaN);
            _okButtonAssigner?.Invoke(StudSplitSettings.IsValid(height, gap));
        }
    }
}

using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// View model for the trimmers placed between two joined openings: whether they are
    /// delivered assembled with the openings. UpdateFromRuleParameters writes the choice back to
    /// the joined opening config.
    /// </summary>
    public class JoinedTrimmerVM : JoinedOpenigComponentWithTypeVM
    {
        public const string IsPreassembledRuleName = "JoinedTrimmerIsPreassembled";

        public JoinedTrimmerVM(TypesFilter typesFilter)
            : base(typesFilter)
        {
            GroupName = TrimmerVM.GroupNameConst;
            StudsType = StudType.TrimmerStud;
            TAG = "CustomDisplayName";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmers");
        }

        public void CreateRuleParameters(JoinedOpeningConfig joinedOpeningConfig, Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            Init(doc, beamCache, ct, joinedOpeningConfig);
            var preassembled = RuleParameterExtended.CreateBooleanParameter(IsPreassembledRuleName,
                FramingLocalizationUtils.GetString("globalCaptionIsPreassembled", "Preassembled"),
                joinedOpeningConfig.Trimmer.IsPreassembled, true, null);
            preassembled.Group = GroupName;
            _ruleParameters.Add(preassembled);
        }

        /// <summary>
        /// Writes the rows back to the trimmer settings of the joined opening config; a missing
        /// row keeps the value.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            joinedOpeningConfig.Trimmer.IsPreassembled =
                _ruleParameters.UpdateBoolean(IsPreassembledRuleName, joinedOpeningConfig.Trimmer.IsPreassembled);
        }
    }
}

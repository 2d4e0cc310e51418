using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Beams;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The tab of the noggings placed around cut openings: their member type, which frame members
    /// they cross and how they are cut. The rows are built from the nogging settings (_base1) and
    /// written back to them by UpdateFromRuleParameters. The tab has no number.
    /// </summary>
    public class CutOpeningsInfoVM : ComponentWithTypeVM
    {
        public NoggingInfo _base1;

        public CutOpeningsInfoVM(NoggingInfo settings, TypesFilter typesFilter, ConfigurationType ct)
            : base(typesFilter)
        {
            _base1 = settings;
            this.ct = ct;
            if (string.IsNullOrEmpty(_base1.GroupName))
            {
                _base1.GroupName = TypeOfNogging.CutOpeningsNogging.ToString();
            }
            GroupName = _base1.GroupName;
            StudsType = StudType.CutOpeningStud;
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionCutOpeningsNoggings", "Cut openings noggings");
        }

        /// <summary>
        /// Builds the rows from _base1 for the configuration type given to the constructor.
        /// </summary>
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, StructuralMaterialType mt)
        {
            Init(doc, beamCache, ct);
            GroupName = _base1.GroupName;

            NoggingTypeRules.Add(_ruleParameters, _base1, doc, GlobalBeams, _typesFilter, ct, mt, GroupIdent, _base1.UseCoreData);

            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleCrossTopToStud",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionCrossTopBottomToStud", "Cross top and bottom to stud"),
                _base1.CrossTopBottomToStud));
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleCrossDiagonalCripple",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionCrossDiagonalCripple", "Cross diagonal cripple studs"),
                _base1.CrossDiagonalCrippleStuds));
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleCrossVerticalCripple",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionCrossVerticalCripple", "Cross vertical cripple studs"),
                _base1.CrossVerticalCrippleStuds));
            _ruleParameters.Add(TopPlateFrameInfoSingle.CreateCutTypeRule(true, GroupIdent, _base1.CutType));
        }

        /// <summary>
        /// Writes the rows back to _base1; missing rows keep their value.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            NoggingTypeRules.Read(_ruleParameters, _base1, doc);
            _base1.UseCoreData = _ruleParameters.UpdateBoolean(GroupName + NoggingTypeRules.DepthByCoreKey, _base1.UseCoreData);
            _base1.CrossTopBottomToStud = _ruleParameters.UpdateBoolean("ruleCrossTopToStud", _base1.CrossTopBottomToStud);
            _base1.CrossDiagonalCrippleStuds = _ruleParameters.UpdateBoolean("ruleCrossDiagonalCripple", _base1.CrossDiagonalCrippleStuds);
            _base1.CrossVerticalCrippleStuds = _ruleParameters.UpdateBoolean("ruleCrossVerticalCripple", _base1.CrossVerticalCrippleStuds);
            _base1.CutType = _ruleParameters.UpdateEnum("ruleCutType", _base1.CutType);
        }

        /// <summary>
        /// Raises the change of one row as if its value had been edited (a type row sets width and depth).
        /// </summary>
        public void PropertyChangedMy(RuleParameterExtended rule)
        {
            PropertyChangedMy(rule, new PropertyChangedEventArgs(nameof(RuleParameterExtended.ValueString)));
        }
    }
}

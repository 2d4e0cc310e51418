using System.ComponentModel;
using System.Text;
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
    /// The tab of one nogging row set (short, long or vertical noggings): whether noggings are
    /// inserted, their member type and how they are turned, extended and cut. The rows are built
    /// from the nogging settings (_base1) and written back to them by UpdateFromRuleParameters.
    /// The tab is numbered: its index is shown as a Roman numeral.
    /// </summary>
    public class NoggingInfoVM : ComponentWithTypeVM
    {
        public const string InsertNoggingsRuleName = "insertNoggings_Rule";

        public NoggingInfo _base1;
        private readonly TypeOfNogging _typeOfNogging;
        private readonly bool _extendEndsEnabled;

        public NoggingInfoVM(NoggingInfo settings, ConfigurationType ct, TypeOfNogging typeOfNogging, int index,
            TypesFilter typesFilter, bool extendEndsEnabled)
            : base(typesFilter)
        {
            _base1 = settings;
            this.ct = ct;
            _typeOfNogging = typeOfNogging;
            _extendEndsEnabled = extendEndsEnabled;
            Index = index;
            if (string.IsNullOrEmpty(_base1.GroupName))
            {
                _base1.GroupName = typeOfNogging + index.ToString();
            }
            GroupName = _base1.GroupName;
            StudsType = typeOfNogging == TypeOfNogging.VerticalNogging ? StudType.VerticalNoggingStud : _base1.StudsType;
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionNoggings", "Noggings") + " " + GetRomanNumberFromIndex(index);
        }

        /// <summary>
        /// The number of the row set among the noggings of its kind (1 based).
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// The index as a Roman numeral (1 gives "I", 4 gives "IV"); zero or less gives an empty string.
        /// </summary>
        public string GetRomanNumberFromIndex(int index)
        {
            int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            var result = new StringBuilder();
            var rest = index;
            for (var i = 0; i < values.Length && rest > 0; i++)
            {
                while (rest >= values[i])
                {
                    result.Append(numerals[i]);
                    rest -= values[i];
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// The caption of the insert row names the row set's number, so it changes with Index.
        /// </summary>
        public string GetInsertNoggingsCaption()
        {
            var caption = _typeOfNogging == TypeOfNogging.VerticalNogging
                ? FramingLocalizationUtils.GetString("globalCaptionInsertVerticalNoggings", "Insert vertical noggings")
                : FramingLocalizationUtils.GetString("globalCaptionInsertNoggings", "Insert noggings");
            return caption + " " + GetRomanNumberFromIndex(Index);
        }

        /// <summary>
        /// Builds the rows from _base1. With readOnly every row is shown but can't be edited.
        /// lengthFormat is the format the caller shows lengths in; an empty one keeps the
        /// document's units.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct,
            StructuralMaterialType mt, bool readOnly = false)
        {
            Init(doc, beamCache, ct);
            GroupName = _base1.GroupName;

            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(InsertNoggingsRuleName,
                GetInsertNoggingsCaption(), _base1.InsertNoggings, true, null, readOnly));

            NoggingTypeRules.Add(_ruleParameters, _base1, doc, GlobalBeams, _typesFilter, ct, mt, GroupIdent, _base1.UseCoreData);

            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleRotateBySlope",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionRotateBySlope", "Rotate by slope"),
                _base1.RotateBySlope, GLOBAL_STATE.IsRoof() || GLOBAL_SETTINGS.OPEN_ALL_TREE, null, readOnly));
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleExtendEnds",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionExtendEnds", "Extend ends"),
                _base1.ExtendEnds, _extendEndsEnabled, null, readOnly));
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleUseShortNoggings",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionUseShortNoggings", "Use short noggings"),
                _base1.UseShortNoggings, _typeOfNogging != TypeOfNogging.VerticalNogging, null, readOnly));
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleUseAlternatingOffset",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionUseAlternatingOffset", "Alternating offset"),
                _base1.UseAlternatingOffset, true, null, readOnly));

            var cutType = TopPlateFrameInfoSingle.CreateCutTypeRule(true, GroupIdent, _base1.CutType);
            cutType.ReadOnly = readOnly;
            _ruleParameters.Add(cutType);

            if (!readOnly)
            {
                SetRowsReadOnly(!_base1.InsertNoggings);
            }
        }

        /// <summary>
        /// Writes the rows back to _base1; missing rows keep their value.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            _base1.InsertNoggings = _ruleParameters.UpdateBoolean(InsertNoggingsRuleName, _base1.InsertNoggings);
            NoggingTypeRules.Read(_ruleParameters, _base1, doc);
            _base1.UseCoreData = _ruleParameters.UpdateBoolean(GroupName + NoggingTypeRules.DepthByCoreKey, _base1.UseCoreData);
            _base1.RotateBySlope = _ruleParameters.UpdateBoolean("ruleRotateBySlope", _base1.RotateBySlope);
            _base1.ExtendEnds = _ruleParameters.UpdateBoolean("ruleExtendEnds", _base1.ExtendEnds);
            _base1.UseShortNoggings = _ruleParameters.UpdateBoolean("ruleUseShortNoggings", _base1.UseShortNoggings);
            _base1.UseAlternatingOffset = _ruleParameters.UpdateBoolean("ruleUseAlternatingOffset", _base1.UseAlternatingOffset);
            _base1.CutType = _ruleParameters.UpdateEnum("ruleCutType", _base1.CutType);
        }

        /// <summary>
        /// Raises the change of one row as if its value had been edited.
        /// </summary>
        public void PropertyChangedMy(RuleParameterExtended rule)
        {
            PropertyChangedMy(rule, new PropertyChangedEventArgs(nameof(RuleParameterExtended.ValueString)));
        }

        /// <summary>
        /// A type change sets width and depth; turning noggings off makes the other rows read-only.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            base.PropertyChangedMy(sender, e);
            var rule = sender as RuleParameterExtended;
            if (rule?.Name == InsertNoggingsRuleName)
            {
                SetRowsReadOnly(!rule.GetValueBoolean());
            }
        }

        private void SetRowsReadOnly(bool readOnly)
        {
            foreach (var rule in _ruleParameters)
            {
                if (rule.Name != InsertNoggingsRuleName)
                {
                    rule.ReadOnly = readOnly;
                }
            }
        }
    }
}

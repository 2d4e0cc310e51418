using System;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    /// <summary>
    /// The tab of studs the user adds to a frame: the stud rows of the settings (type, spacing,
    /// gaps) and where the studs stand, measured from a locked reference (wall start or end, or
    /// a selected stud). Choosing to measure from a selected element tells the form through the
    /// callback, so its OK button starts the pick. UpdateFromRuleParameters writes the rows back
    /// to the settings.
    /// </summary>
    public class VerAdditionalElementVM : RuleParameterProviderBase
    {
        public const string LockDirectionRuleName = "ruleLockDirectionForm";
        public const string DirectionFromSelectedRuleName = "ruleDirectionFromSelected";
        public const string OffsetRuleName = "ruleAdditionalOffset";
        public const string DistanceFromLockRuleName = "ruleDistanceFromLock";
        public const string SelectExternalElementRuleName = "ruleSelectExternalElement";

        private readonly AdditionalVerticalInfo _info;
        private readonly ConfigurationType _ct;
        private readonly TypesFilter _typesFilter;
        private readonly Action<bool> _selectExternalElementChanged;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

        public VerAdditionalElementVM(AdditionalVerticalInfo info, ConfigurationType ct, TypesFilter typesFilter,
            Action<bool> selectExternalElementChanged)
        {
            _info = info;
            _ct = ct;
            _typesFilter = typesFilter;
            _selectExternalElementChanged = selectExternalElementChanged;
            if (string.IsNullOrEmpty(_info.GroupName))
            {
                _info.GroupName = "AddVerElement";
            }
            GroupName = _info.GroupName;
            StudsType = StudType.VerAdditionalElementStud;
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", "Additional stud");
        }

        public string GroupIdent { get; set; } = "  ";

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set { _ruleParameters = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Builds the stud rows and the lock rows. ct is the configuration type the types are
        /// listed for (the one given to the constructor when none). An element that is modified
        /// keeps its reference, so the lock rows are read-only then; the select row is shown only
        /// when the caller offers picking the start offset element.
        /// </summary>
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt,
            AdditionalElementType additionalElementType, bool isModify, bool showSelectStartOffsetElementButton)
        {
            if (_info.MaterialClass == 0)
            {
                _info.MaterialClass = (int)mt;
            }
            _info.CreateRuleParameters(doc, "", GroupIdent, beamCache, _typesFilter, ct);
            var rules = _info.RuleParameters;

            rules.Add(EnumRule(LockDirectionRuleName, "globalCaptionLockDirection", "Measure", typeof(MeasureDirection),
                _info.LockDirectionForm, isModify));
            rules.Add(EnumRule(DirectionFromSelectedRuleName, "globalCaptionInsertDirection", "Insert direction", typeof(InsertDirection),
                _info.DirectionFromSelected, isModify));
            rules.Add(LengthRule(doc, OffsetRuleName, "globalCaptionOffset", "Offset", _info.Offset, isModify));
            rules.Add(LengthRule(doc, DistanceFromLockRuleName, "globalCaptionDistanceFromLock", "Distance", _info.DistanceFromLock, isModify));

            var select = RuleParameterExtended.CreateBooleanParameter(SelectExternalElementRuleName,
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionSelectStartOffsetElement", "Select start offset element"),
                false, showSelectStartOffsetElementButton && additionalElementType == AdditionalElementType.SupportStudVertical);
            select.Group = GroupName;
            rules.Add(select);

            rules.SetPropertyChangedEventHandler(PropertyChangedMy);
            RuleParameters = rules;
        }

        /// <summary>
        /// Writes the rows back. With onlyTypeRows only the stud rows are read and the lock
        /// settings stay.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc, bool onlyTypeRows)
        {
            _info.UpdateFromRuleParameters(doc);
            if (onlyTypeRows)
            {
                return;
            }
            _info.LockDirectionForm = _ruleParameters.UpdateEnum(LockDirectionRuleName, _info.LockDirectionForm);
            _info.DirectionFromSelected = _ruleParameters.UpdateEnum(DirectionFromSelectedRuleName, _info.DirectionFromSelected);
            _info.Offset = _ruleParameters.UpdateDoubleLength(OffsetRuleName, doc, _info.Offset);
            _info.DistanceFromLock = _ruleParameters.UpdateDoubleLength(DistanceFromLockRuleName, doc, _info.DistanceFromLock);
        }

        /// <summary>
        /// The insert direction only means something when measuring from a selected stud; the
        /// select row is passed on to the form.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            var rule = sender as RuleParameterExtended;
            if (rule == null)
            {
                return;
            }
            if (rule.Name == LockDirectionRuleName)
            {
                var fromSelected = rule.ValueString == Enum.GetName(typeof(MeasureDirection), MeasureDirection.FromSelected);
                _ruleParameters.SetReadOnlyForParameter(DirectionFromSelectedRuleName, !fromSelected);
            }
            if (rule.Name == SelectExternalElementRuleName)
            {
                _selectExternalElementChanged?.Invoke(rule.GetValueBoolean());
            }
        }

        private RuleParameterExtended EnumRule(string name, string captionKey, string caption, Type enumType, object value, bool readOnly)
        {
            var rule = new RuleParameterExtended
            {
                Name = name,
                Group = GroupName,
                Caption = GroupIdent + FramingLocalizationUtils.GetString(captionKey, caption),
                ReadOnly = readOnly
            };
            foreach (var item in Enum.GetValues(enumType))
            {
                rule.AddKeyValue(Enum.GetName(enumType, item),
                    MideLia.Revit.FramingExtensions4D.Forms.MarkupExtensions.MultilangEnumerationConv.GetMultilanguageString(item), "");
            }
            rule.ValueString = Enum.GetName(enumType, value);
            rule.SetDataType(typeof(string));
            return rule;
        }

        private RuleParameterExtended LengthRule(Document doc, string name, string captionKey, string caption, double value, bool readOnly)
        {
            var rule = new RuleParameterExtended(doc, name, GroupIdent + FramingLocalizationUtils.GetString(captionKey, caption),
                UnitType.UT_Length, value, "", true, false, GroupName)
            {
                ValidationCallback = Validator.ValidateDouble
            };
            rule.ReadOnly = readOnly;
            return rule;
        }
    }
}

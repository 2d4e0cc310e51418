/*
 * Builds and reads back the editable rows of one added horizontal element. The constructor gives
 * the create data a default group name if it has none and takes that group and the configuration
 * type. CreateRuleParameters relies on both, so it must run after the constructor. It adds the
 * rows in this order: element kind, the shared nogging type rows, rotate by slope, cut type.
 * UpdateFromRuleParameters looks the same row names up again and writes the values into the create
 * data object passed to the constructor.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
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
    /// The tab of an additional horizontal element (a nogging row the user adds to a frame): its
    /// kind, member type, turn by slope and cut. The rows are built from the element's create
    /// data and written back to it by UpdateFromRuleParameters.
    /// </summary>
    public class HorAdditionalElementVM : ComponentWithTypeVM
    {
        /// <summary>
        /// CreateRuleParameters adds the kind row under this name and UpdateFromRuleParameters
        /// reads it back under the same name, so the two must stay equal.
        /// </summary>
        public const string ElementTypeRuleName = "ruleHorizontalAdditionalElementType";

        private readonly AdditionalElementCreateData _settings;
        /// <summary>
        /// Passed as the first argument of CreateCutTypeRule; the nogging tabs always pass true
        /// there.
        /// </summary>
        private readonly bool _enableFormulas;

        /// <summary>
        /// Why the form is shown; an element that already exists (instance configuration) keeps
        /// its kind.
        /// </summary>
        public FormShowReason showReason;

        public HorAdditionalElementVM(AdditionalElementCreateData settings, TypesFilter typesFilter, bool enableFormulas,
            ConfigurationType ct, TotalFrame frame)
            : base(typesFilter)
        {
            _settings = settings;
            _enableFormulas = enableFormulas;
            this.ct = ct;
            // The default group name is written into the create data too, so later builds and
            // reads of the same data use the same group.
            if (string.IsNullOrEmpty(_settings.GroupName))
            {
                _settings.GroupName = TypeOfNogging.HorizontalAdditionalNogging.ToString();
            }
            GroupName = _settings.GroupName;
            StudsType = StudType.HorAdditionalElementStud;
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionAdditionalNogging", "Additional nogging");
        }

        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, StructuralMaterialType mt)
        {
            Init(doc, beamCache, ct);
            GroupName = _settings.GroupName;

            // showReason is read only here, so it has to be set before this call to lock the kind
            // row of an existing element.
            var elementType = new RuleParameterExtended
            {
                Name = ElementTypeRuleName,
                Group = GroupName,
                Caption = GroupIdent + FramingLocalizationUtils.GetString("globalCaptionAdditionalElementType", "Element"),
                ReadOnly = showReason == FormShowReason.ModifyInstanceConfiguration
            };
            // Each member of the kind enum becomes a choice keyed by its name with a localized
            // caption; the row holds the chosen member's name as a string.
            foreach (var value in Enum.GetValues(typeof(AdditionalHorizontalElementType)))
            {
                elementType.AddKeyValue(Enum.GetName(typeof(AdditionalHorizontalElementType), value),
                    MideLia.Revit.FramingExtensions4D.Forms.MarkupExtensions.MultilangEnumerationConv.GetMultilanguageString(value), "");
            }
            elementType.ValueString = Enum.GetName(typeof(AdditionalHorizontalElementType), _settings.HorizontalAdditionalElementType);
            elementType.SetDataType(typeof(string));
            _ruleParameters.Add(elementType);

            NoggingTypeRules.Add(_ruleParameters, _settings, doc, GlobalBeams, _typesFilter, ct, mt, GroupIdent, _settings.UseCoreData);

            // The fourth argument is true only for a roof or when OPEN_ALL_TREE is set.
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleRotateBySlope",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionRotateBySlope", "Rotate by slope"),
                _settings.RotateBySlope, GLOBAL_STATE.IsRoof() || GLOBAL_SETTINGS.OPEN_ALL_TREE));
            _ruleParameters.Add(TopPlateFrameInfoSingle.CreateCutTypeRule(_enableFormulas, GroupIdent, _settings.CutType));
        }

        /// <summary>
        /// Writes the rows back to the create data; missing rows keep their value.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            // The kind row is read first, then the shared type rows.
            _settings.HorizontalAdditionalElementType = _ruleParameters.UpdateEnum(ElementTypeRuleName, _settings.HorizontalAdditionalElementType);
            NoggingTypeRules.Read(_ruleParameters, _settings, doc);
            // Unlike the other rows, the depth-by-core row's name starts with the group name, so
            // it must be looked up with GroupName.
            _settings.UseCoreData = _ruleParameters.UpdateBoolean(GroupName + NoggingTypeRules.DepthByCoreKey, _settings.UseCoreData);
            _settings.RotateBySlope = _ruleParameters.UpdateBoolean("ruleRotateBySlope", _settings.RotateBySlope);
            _settings.CutType = _ruleParameters.UpdateEnum("ruleCutType", _settings.CutType);
        }
    }
}

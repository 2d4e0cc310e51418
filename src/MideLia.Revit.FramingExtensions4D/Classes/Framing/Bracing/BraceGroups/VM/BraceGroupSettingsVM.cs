using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Beams;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM
{
    /// <summary>
    /// The tab of a brace group: the member type rows of the braces (group "CommonTypeInfoBase")
    /// and of the horizontal members closing the group (group "HorizontalTypeVm"). The rows are
    /// built from the group's settings and written back to them by UpdateFromRuleParameters.
    /// </summary>
    public class BraceGroupSettingsVM : ComponentWithTypeVM
    {
        public const string BraceGroupName = "CommonTypeInfoBase";
        public const string HorizontalGroupName = "HorizontalTypeVm";

        private readonly BraceGroupSettings _settings;
        private readonly FormShowReason _formShowReason;

        public BraceGroupSettingsVM(BraceGroupSettings settings, FormShowReason formShowReason, TypesFilter typesFilter,
            ConfigurationType ct, bool enableFormulas)
            : base(typesFilter)
        {
            _settings = settings;
            _formShowReason = formShowReason;
            this.ct = ct;
            _settings.GroupName = BraceGroupName;
            if (_settings.HorizontalType == null)
            {
                _settings.HorizontalType = new CommonTypeInfoBase(_settings);
            }
            _settings.HorizontalType.GroupName = HorizontalGroupName;
            GroupName = BraceGroupName;
            TAG = "Brace";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionBraceGroup", "Brace group");
        }

        /// <summary>
        /// Builds the type rows of the braces and of the horizontal members; an instance being
        /// modified lists the types of its own material.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            Init(doc, beamCache, ct);
            var mt = _formShowReason == FormShowReason.ModifyInstanceConfiguration && _settings.MaterialClass != 0
                ? (StructuralMaterialType)_settings.MaterialClass
                : GLOBAL_STATE.GetCurrentStructuralMaterialType();
            NoggingTypeRules.Add(_ruleParameters, _settings, doc, GlobalBeams, _typesFilter, ct, mt, GroupIdent, null);
            NoggingTypeRules.Add(_ruleParameters, _settings.HorizontalType, doc, GlobalBeams, _typesFilter, ct, mt, GroupIdent, null);
        }

        /// <summary>
        /// Writes the rows back to the brace and horizontal types; missing rows keep their value.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            NoggingTypeRules.Read(_ruleParameters, _settings, doc);
            NoggingTypeRules.Read(_ruleParameters, _settings.HorizontalType, doc);
        }
    }
}

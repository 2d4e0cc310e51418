using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Beams;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
    /// <summary>
    /// One tab of the additional details (details placed on the vertical faces of the frame):
    /// the detail type and whether the details follow frame updates. The rows are built from the
    /// tab's settings and written back to them by UpdateFromRuleParameters.
    /// </summary>
    public class AdditionalDetailsVM : ComponentWithTypeVM
    {
        private readonly VerticalHolesInfo _info;

        public AdditionalDetailsVM(VerticalHolesInfo info, string displayName)
            : base(null)
        {
            _info = info;
            _info.StudsType = StudType.DetailsOnVerticalFace;
            if (string.IsNullOrEmpty(_info.GroupName))
            {
                _info.GroupName = _info.StudsType + displayName.Replace(" ", "");
            }
            GroupName = _info.GroupName;
            StudsType = _info.StudsType;
            TAG = "CustomDisplayName";
            DisplayName = displayName;
        }

        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            Init(doc, beamCache, ct);
            GroupName = _info.GroupName;
            var mt = _info.MaterialClass != 0 ? (StructuralMaterialType)_info.MaterialClass : StructuralMaterialType.Undefined;
            NoggingTypeRules.Add(_ruleParameters, _info, doc, GlobalBeams, _typesFilter, ct, mt, GroupIdent, null);
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(GroupName + "ruleUpdateHolesPositions",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionUpdateWithFrame", "Update with frame"), _info.UpdateHolesPositions));
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            NoggingTypeRules.Read(_ruleParameters, _info, doc);
            _info.UpdateHolesPositions = _ruleParameters.UpdateBoolean(GroupName + "ruleUpdateHolesPositions", _info.UpdateHolesPositions);
        }
    }
}

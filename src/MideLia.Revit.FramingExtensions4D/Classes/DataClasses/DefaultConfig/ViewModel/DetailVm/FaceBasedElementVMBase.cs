using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Beams;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm
{
    /// <summary>
    /// One tab of face-based elements on a frame (vertical holes, details on plates, on studs or
    /// on the vertical faces): the element type and whether the elements follow frame updates.
    /// The rows are built from the tab's settings and written back to them by
    /// UpdateFromRuleParameters.
    /// </summary>
    public abstract class FaceBasedElementVMBase : ComponentWithTypeVM
    {
        protected readonly VerticalHolesInfo _info;

        /// <summary>
        /// The settings take the kind of the elements; without a group name they are named after
        /// the kind and the tab's caption.
        /// </summary>
        protected FaceBasedElementVMBase(VerticalHolesInfo info, StudType studsType, string displayName, TypesFilter typesFilter)
            : base(typesFilter)
        {
            _info = info;
            _info.StudsType = studsType;
            if (string.IsNullOrEmpty(_info.GroupName))
            {
                _info.GroupName = _info.StudsType + displayName.Replace(" ", "");
            }
            GroupName = _info.GroupName;
            StudsType = _info.StudsType;
            TAG = "CustomDisplayName";
            DisplayName = displayName;
        }

        public virtual void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            Init(doc, beamCache, ct);
            GroupName = _info.GroupName;
            var mt = _info.MaterialClass != 0 ? (StructuralMaterialType)_info.MaterialClass : StructuralMaterialType.Undefined;
            NoggingTypeRules.Add(_ruleParameters, _info, doc, GlobalBeams, _typesFilter, ct, mt, GroupIdent, null);
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(GroupName + "ruleUpdateHolesPositions",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionUpdateWithFrame", "Update with frame"), _info.UpdateHolesPositions));
        }

        public virtual void UpdateFromRuleParameters(Document doc)
        {
            NoggingTypeRules.Read(_ruleParameters, _info, doc);
            _info.UpdateHolesPositions = _ruleParameters.UpdateBoolean(GroupName + "ruleUpdateHolesPositions", _info.UpdateHolesPositions);
        }
    }
}

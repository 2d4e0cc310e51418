using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm
{
    /// <summary>
    /// One tab of vertical holes, details on plates or details on studs; besides the rows of every
    /// face-based tab, whether the elements are placed by the add details command.
    /// </summary>
    public class VerticalHolesElementVM : FaceBasedElementVMBase
    {
        /// <summary>
        /// isDetails: details (else vertical holes); isOnStud: details on studs (else on plates).
        /// </summary>
        public VerticalHolesElementVM(VerticalHolesInfo info, ConfigurationType ct, bool isDetails, bool isOnStud, string displayName,
            TypesFilter typesFilter)
            : base(info, isDetails ? (isOnStud ? StudType.DetailsOnStud : StudType.DetailsOnHorizontal) : StudType.VerHoleElement,
                displayName, typesFilter)
        {
            this.ct = ct;
        }

        public override void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            base.CreateRuleParameters(doc, lengthFormat, beamCache, ct);
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(GroupName + "ruleUseAddDetailsCommand",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionUseAddDetailsCommand", "Place by the add details command"),
                _info.UseAddDetailsCommand));
        }

        public override void UpdateFromRuleParameters(Document doc)
        {
            base.UpdateFromRuleParameters(doc);
            _info.UseAddDetailsCommand = _ruleParameters.UpdateBoolean(GroupName + "ruleUseAddDetailsCommand", _info.UseAddDetailsCommand);
        }
    }
}

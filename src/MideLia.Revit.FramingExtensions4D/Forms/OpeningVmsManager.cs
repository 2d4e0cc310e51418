using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Holds the editors of an opening configuration's tab, in the order shown: the opening's own
    /// rows (header, sill and king settings, offsets), the custom joins Frame frames the header,
    /// top support header, sill, kings and trimmers with, and the common opening group (trimmer
    /// counts and types, cripples), which takes its rows from the opening's rows. All of them edit
    /// the opening settings they are built from, and UpdateFromRuleParameters writes them back.
    /// </summary>
    public class OpeningVmsManager
    {
        public OpeningVmsManager(FrameInfoOpeningConfig openingInfo, Document doc, BeamTypesCahce beamCache, ConfigurationType ct,
            StructuralMaterialType mt, TypesFilter typesFilter, bool extendEndsEnabled)
        {
            // The opening's rows (RuleParametersB), which its own UpdateFromRuleParameters reads back.
            openingInfo.CreateRuleParameters(doc, "", "", ct, mt);
            OpeningCommonOp = new CommonOpInfo(typesFilter);
            OpeningCommonOp.CreateRuleParameters(openingInfo, doc, beamCache, openingInfo.OpeningType == WallOpeningType.Door);
            OpeningSettings = new OpenigComponentWithTypeVM(typesFilter) { GroupName = openingInfo.GroupName, StudsType = StudType.INVALID };
            OpeningSettings.Init(doc, beamCache, ct, openingInfo);
            OpeningSettings.RuleParameters.AddRange(openingInfo.RuleParametersB.Where(x => !OpeningCommonOp.RuleParameters.Contains(x)));

            CustomJoinVmBase CustomJoin(CustomConnectionBase connection, StudType studType, string caption)
            {
                var vm = new CustomJoinVmBase(connection, extendEndsEnabled, studType, false, typesFilter, doc, true) { DisplayName = "Custom " + caption };
                vm.CreateCustomJoinRuleParameters(beamCache, ct, mt);
                return vm;
            }
            Header = CustomJoin(openingInfo.CustommHeaderType, StudType.HeaderStud, FramingLocalizationUtils.GetString("globalCaptionHeader", "Header"));
            TopSupportHeader = CustomJoin(openingInfo.CustommTopSupportHeaderType, StudType.TopSupportHeaderStud,
                FramingLocalizationUtils.GetString("globalCaptionTopSupportHeader", "Top Support Header"));
            Sill = CustomJoin(openingInfo.CustomSillType, StudType.SillStud, FramingLocalizationUtils.GetString("globalCaptionSill", "Sill"));
            Kings = new CustomKingLeftAndRightVm(openingInfo);
            Kings.CreateRuleParameters(doc, beamCache, ct, mt, false, typesFilter, extendEndsEnabled);
            Trimmers = new CustomTrimmerLeftAndRightVm(openingInfo);
            Trimmers.CreateRuleParameters(doc, beamCache, ct, mt, false, typesFilter, extendEndsEnabled);
        }

        public CommonOpInfo OpeningCommonOp { get; }

        /// <summary>
        /// The opening's rows that the common opening group doesn't show.
        /// </summary>
        public OpenigComponentWithTypeVM OpeningSettings { get; }

        public CustomJoinVmBase Header { get; }

        public CustomJoinVmBase TopSupportHeader { get; }

        public CustomJoinVmBase Sill { get; }

        public CustomKingLeftAndRightVm Kings { get; }

        public CustomTrimmerLeftAndRightVm Trimmers { get; }

        public IRuleParameterExtendedProvider[] ViewModels => new IRuleParameterExtendedProvider[]
        {
            OpeningSettings, Header, TopSupportHeader, Sill, Kings.LeftKingsVm, Kings.RightKingsVm, Trimmers.LeftTrimmersVm,
            Trimmers.RightTrimmersVm, OpeningCommonOp
        };

        /// <summary>
        /// Writes the common opening group and the custom joins back to openingInfo (the opening's
        /// own rows are read back by its UpdateFromRuleParameters).
        /// </summary>
        public void UpdateFromRuleParameters(DefaultOpeningFrameInfoBase openingInfo, Document doc)
        {
            OpeningCommonOp.UpdateFromRuleParameters(openingInfo, doc);
            Header.UpdateCustomJoinParameters();
            TopSupportHeader.UpdateCustomJoinParameters();
            Sill.UpdateCustomJoinParameters();
            Kings.UpdateCustomJoinParameters();
            Trimmers.UpdateCustomJoinParameters();
        }
    }
}

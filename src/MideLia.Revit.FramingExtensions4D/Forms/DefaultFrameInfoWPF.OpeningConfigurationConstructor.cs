using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// The tab of an opening configuration, bound in the opening configuration window with the
        /// material, types filter and extend-ends switch its manager binds it with
        /// (BindOpeningConfigToViewHellper). A single window, door or opening configuration gets the
        /// editors of OpeningVmsManager (PersistOpeningFromModifyOpeningConfigs writes them back); a
        /// joined opening configuration the trimmers between the openings (JoinedTrimmerVM and the
        /// custom trimmer editors of JoindeOpeningVmsManager), the bottom trimmers
        /// (JoinedBottomTrimmerVM) and the top cripples (the manager's common group), which
        /// PersistDefaultSettingsOpening writes back. The tab is the tree node of the opening kind,
        /// named after the configuration type as the framing configuration's tabs are.
        /// </summary>
        public DefaultFrameInfoWPF(IXmlConfigurationBase configuration, Document doc, BeamTypesCahce beamCache, MainWindow mainWindow,
            FrameHostType ft, StructuralMaterialType mt, TypesFilter typesFilter, bool extendEndsEnabled, ConfigurationType ct)
            : this(ft, typesFilter ?? GetEmptyTypesFilter())
        {
            _formWindow = mainWindow;
            _doc = doc;
            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            if (configuration is FrameInfoOpeningConfig openingConfig)
            {
                _openingConfig = openingConfig;
                _openingVmsManager = new OpeningVmsManager(openingConfig, doc, beamCache, ct, mt, _typesFilter, extendEndsEnabled);
                TreeNodeInfoVM node = openingConfig.OpeningType == WallOpeningType.Window ? treeInfo.WindowFraming
                    : openingConfig.OpeningType == WallOpeningType.Door ? treeInfo.DoorFraming : treeInfo.OpeningFraming;
                AddTab(node, node.TAG, _openingVmsManager.ViewModels);
            }
            else if (configuration is JoinedOpeningConfig joined)
            {
                _joinedOpeningConfig = joined;
                _joinedTrimmerVM = new JoinedTrimmerVM(_typesFilter);
                _joinedTrimmerVM.CreateRuleParameters(joined, doc, beamCache, ct);
                var topCripples = new CommonOpInfo(_typesFilter);
                topCripples.CreateRuleParameters(joined, doc, beamCache, mt);
                _joinedOpeningVmsManager = new JoindeOpeningVmsManager(topCripples);
                foreach (var (connection, side) in new[]
                         {
                             (joined.Trimmer.LeftCustom, " Left"), (joined.Trimmer.CenterCustom, " Center"),
                             (joined.Trimmer.CenterCustomRotated, " Center 90°"), (joined.Trimmer.RightCustom, " Right")
                         })
                {
                    var trimmer = new CustomTrimmerVmBase(connection, extendEndsEnabled, StudType.TrimmerStud, false, _typesFilter, doc,
                        side != " Right", null);
                    trimmer.DisplayName = "Custom " + FramingLocalizationUtils.GetString("globalCaptionTrimmer") + side;
                    trimmer.CreateCustomJoinRuleParameters(beamCache, ct, mt);
                    _joinedOpeningVmsManager.Add(trimmer);
                }
                _joinedBottomTrimmerVm = new JoinedBottomTrimmerVM(_typesFilter);
                _joinedBottomTrimmerVm.CreateRuleParameters(joined, doc, beamCache, ct);
                // The joined configuration keeps no custom connection of the bottom trimmers (they
                // are the two blocks JoinedBottomTrimmerVM edits), so this editor, which the
                // write-back calls, edits none and is not shown.
                _joinedBottomTrimmerCustomVm = new JoinedBottomTrimmerCustomVm(new CustomConnectionBase(), extendEndsEnabled, false, _typesFilter, doc);
                TreeNodeInfoVM node = joined.JoinType == OpeningOpeningJoinType.DoorToWindow ? treeInfo.DoorFraming : treeInfo.WindowFraming;
                AddTab(node, node.TAG, new IRuleParameterExtendedProvider[] { _joinedTrimmerVM }
                    .Concat(_joinedOpeningVmsManager.ViewModels).Concat(new IRuleParameterExtendedProvider[] { _joinedBottomTrimmerVm, topCripples }).ToArray());
            }
            ReInitByConfigurationTypeOp(ct);
        }
    }
}

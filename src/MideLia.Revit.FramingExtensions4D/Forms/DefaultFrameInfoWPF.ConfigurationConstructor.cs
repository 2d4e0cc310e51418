/*
 * Builds the tabs of the framing configuration editor. The constructor makes one view model per
 * group of settings and has each build its rule parameters from the document, the beam-type cache,
 * the configuration type and the material type. It then registers each group as a tab through
 * AddTab, which adds it to treeTabs. NoggingsOf turns each nogging list into numbered editors.
 * Every editor gets the same types filter, formulas switch and extend-ends switch, which are read
 * once at the start. ReInitByConfigurationType is called only after every tab has been added.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// The tabs of a whole framing configuration (mode 0, no frame): common settings and
        /// tools, wall framing (vertical studs, the wall's side and top/bottom offsets, plates),
        /// the L, T, F and V connections, the standard, vertical and cut opening noggings and the
        /// bracing. Each view model edits the configuration's own settings, which
        /// PersistDefaultSettings writes back; the tree of the configuration type then names the
        /// tabs and shows those the type has. The member types offered and the wood or steel
        /// rows follow the tool state (GLOBAL_STATE), which the caller sets from the
        /// configuration's type first.
        /// </summary>
        public DefaultFrameInfoWPF(FrameConfigurationInfo configuration, Document doc, BeamTypesCahce beamCache,
            MainWindow mainWindow, FrameHostType ft)
            : this(ft, configuration.DefaultWallFrame.Filter ?? GetEmptyTypesFilter())
        {
            _formWindow = mainWindow;
            _mode = 0;
            _defaultsFrameInfo = configuration;
            _doc = doc;
            // AddTab adds to this collection, so it has to exist before the first AddTab call
            // below.
            treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // These four values are read once and passed on to most editors. The material type and
            // extend-ends come from the global tool state rather than the configuration, and
            // extendEnds is whatever IsWoodTool returns.
            var ct = configuration.DefaultCommonFramingSettings.ConfigType;
            var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            var formulas = configuration.DefaultWallFrame.ToolsSettings.EnableFormulasForWoodElements;
            var extendEnds = GLOBAL_STATE.IsWoodTool();

            commonSettingsVM = new CommonFramingSettingsVM(configuration.DefaultCommonFramingSettings);
            // The change handler is hooked on the rule parameters that this call builds, so the
            // handler can only be attached after this line.
            commonSettingsVM.CreateRuleParameters(doc, beamCache, _typesFilter);
            commonSettingsVM.RuleParameters.SetPropertyChangedEventHandler(PropertyChanged);
            instanceToolSettingsVM = new InstanceToolSettingsVM(configuration.DefaultWallFrame.ToolsSettings);
            typeToolSettingsVM = new TypeToolSettingsVM(configuration.DefaultWallFrame.ToolsSettings, doc);
            // Not shown: nothing reads its choice, but the write-back (mode 0) updates it.
            _filterTypesVm = new FilterTypesVm(_typesFilter, beamCache.GetTypes(mt).Select(x => x.Name), null);
            AddTab(treeInfo.CommonSettings, "CommonSettings", commonSettingsVM, instanceToolSettingsVM, typeToolSettingsVM);

            // The studs, wall common and wall offsets objects of the configuration act as their
            // own editors; no view model wraps them. The studs report changes to a separate
            // handler, VerticalStudPropertyChanged, rather than PropertyChanged.
            var studs = configuration.DefaultVerticalStudsInfo;
            studs.CreateRuleParameters(doc, "", "", beamCache, _typesFilter, ct);
            studs.RuleParameters.SetPropertyChangedEventHandler(VerticalStudPropertyChanged);
            configuration.DefaultWallCommonInfo.CreateRuleParameters(doc);
            configuration.DefaultWallOffsetsInfo.CreateRuleParameters(doc, "");
            _plateVmsManager = new PlateVmsManager();
            // Four plate blocks are added in a fixed order (bottom plate, top plate, bottom pad,
            // top cover), and the wall framing tab lists them in that order.
            _plateVmsManager.ViewModels.Add(new PlateBlockVm(configuration.BottomPlateSettings, extendEnds, StudType.BottomStud, false, _typesFilter, doc, formulas));
            _plateVmsManager.ViewModels.Add(new PlateBlockVm(configuration.TopPlateSettings, extendEnds, StudType.TopStud, false, _typesFilter, doc, formulas));
            _plateVmsManager.ViewModels.Add(new PlateBlockVm(configuration.BottomPadSettings, extendEnds, StudType.BottomPad, false, _typesFilter, doc, formulas));
            _plateVmsManager.ViewModels.Add(new PlateBlockVm(configuration.TopCoverSettings, extendEnds, StudType.TopCover, false, _typesFilter, doc, formulas));
            // Rule parameters are built only after all four blocks are in the manager, each with
            // the configuration and material types.
            _plateVmsManager.ViewModels.ForEach(x => x.CreateRuleParameters(beamCache, ct, mt));
            // The tab lists studs, wall common info and wall offsets first, then the plate blocks
            // in the order they were added.
            AddTab(treeInfo.WallFraming, "WallFraming", new IRuleParameterExtendedProvider[] { studs, configuration.DefaultWallCommonInfo, configuration.DefaultWallOffsetsInfo }
                .Concat(_plateVmsManager.ViewModels).ToArray());

            // The outer (L) and internal (LI) corners get separate editors of the same type. Each
            // builds its rule parameters from the whole configuration, not from one connection.
            lJoinInfoOuter = new LJoinInfoVM(WallJoinType.L, _typesFilter, formulas);
            lJoinInfoOuter.CreateRuleParameters(configuration, doc, beamCache, ct);
            lJoinInfoInternal = new LJoinInfoVM(WallJoinType.LI, _typesFilter, formulas);
            lJoinInfoInternal.CreateRuleParameters(configuration, doc, beamCache, ct);
            AddTab(treeInfo.LConnection, "LConnection", lJoinInfoOuter, lJoinInfoInternal);

            tJoinInfo = new TJoinInfoVM(_typesFilter, formulas);
            // The T editor is handed a new TJoinInfo that holds the default wall frame's
            // TConnectionConfig.
            tJoinInfo.CreateRuleParameters(new TJoinInfo { ConnectionConfig = configuration.DefaultWallFrame.TConnectionConfig }, doc, null, beamCache, ct);
            AddTab(treeInfo.TConnection, "TConnection", tJoinInfo);

            FreeJoinsManager = new FJoinsVmManager();
            // There is one F editor per stored F connection configuration, keyed by its join type.
            // With no stored configurations the tab is added with an empty list of editors.
            configuration.DefaultWallFrame.FConnectionConfigs.ForEach(x => FreeJoinsManager.Add(new FJoinInfoWPF(x.JoinType, _typesFilter, formulas)));
            FreeJoinsManager.ViewModels.ForEach(x => x.CreateRuleParameters(configuration, doc, beamCache, ct));
            AddTab(treeInfo.FConnection, "FConnection", FreeJoinsManager.ViewModels.ToArray());

            VJoinsManager = new VJoinsVmManager();
            // V editors are made the same way as the F editors, but their rule parameters are
            // built by the manager in one call.
            configuration.DefaultWallFrame.VConnectionConfigs.ForEach(x => VJoinsManager.Add(new VJoinInfoWPF(x.JoinType, _typesFilter, formulas)));
            VJoinsManager.ReCreateRuleParameters(configuration, doc, beamCache, ct);
            AddTab(treeInfo.VConnection, "VConnection", VJoinsManager.ViewModels.ToArray());
            ReTriggerBeamTypesEndSegment();

            // NoggingsOf numbers the editors from 1, and SetNoggings then builds their parameters
            // with the configuration and material types. The vertical and cut-opening noggings
            // below follow the same two steps.
            StandartNoggingsManager = NoggingsOf(configuration.NoggingsConfiguration, TypeOfNogging.ShortNogging, ct, extendEnds, doc);
            StandartNoggingsManager.SetNoggings(doc, beamCache, ct, mt);
            AddTab(treeInfo.Nogging, "Nogging", StandartNoggingsManager.ViewModels.ToArray());

            VerticalNoggingsManager = NoggingsOf(configuration.VerticalNoggingsConfiguration, TypeOfNogging.VerticalNogging, ct, extendEnds, doc);
            VerticalNoggingsManager.SetNoggings(doc, beamCache, ct, mt);
            _verticalFreeNoggingInfoVM = new VerticalFreeNogingInfoVM(configuration.DefaultVerticalFreeNoggingInfo, ct, 1, _typesFilter, extendEnds);
            _verticalFreeNoggingInfoVM.CreateRuleParameters(doc, "", beamCache, ct, mt);
            // The free vertical nogging editor is listed after all vertical nogging editors.
            AddTab(treeInfo.VerticalNogging, "VerticalNogging", VerticalNoggingsManager.ViewModels.Concat(new IRuleParameterExtendedProvider[] { _verticalFreeNoggingInfoVM }).ToArray());

            CutOpeningNoggingsManager = NoggingsOf(configuration.CutOpeningsConfiguration, TypeOfNogging.CutOpeningsNogging, ct, extendEnds, doc);
            CutOpeningNoggingsManager.SetNoggings(doc, beamCache, ct, mt);
            AddTab(treeInfo.CutOpenings, "CutOpenings", CutOpeningNoggingsManager.ViewModels.ToArray());

            _bracingInfoVM = new BracingInfoVM(configuration.DefaultBracingInfo, _typesFilter, ct, formulas);
            _bracingInfoVM.CreateRuleParameters(doc, "", beamCache, ct);
            _bracingCornerInfoVM = new BracingInfoVM(configuration.DefaultCornerBracingInfo, _typesFilter, ct, formulas);
            _bracingCornerInfoVM.CreateRuleParameters(doc, "", beamCache, ct);
            // The group settings are opened for modifying a type configuration, unlike the two
            // brace editors above, which take no such reason.
            _bracingGroupInfoVM = new BraceGroupSettingsVM(configuration.DefaultBracingGroupSettings, FormShowReason.ModifyTypeConfiguration, _typesFilter, ct, formulas);
            _bracingGroupInfoVM.CreateRuleParameters(doc, "", beamCache, ct);
            AddTab(treeInfo.Brace, "Brace", _bracingInfoVM, _bracingCornerInfoVM, _bracingGroupInfoVM);

            // Runs after the last AddTab, so it works on the full set of tabs.
            ReInitByConfigurationType(ct);
        }

        /// <summary>
        /// Names the tab after the tree node's DisplayName and sets its image from the node. The
        /// providers are kept in the order given, and an empty array gives a tab with no editors.
        /// </summary>
        private void AddTab(TreeNodeInfoVM node, string tag, params IRuleParameterExtendedProvider[] providers)
        {
            treeTabs.Add(new NameIRuleParameterProviderExtended(node.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(providers), tag)
            {
                ImageResourceName = node.ResourceImage
            });
        }

        /// <summary>
        /// Numbers each setting by its position from 1; for example, three settings become editors
        /// 1, 2 and 3. A null configuration or a null list gives an empty manager.
        /// </summary>
        private NoggingInfoVmsManager NoggingsOf(NoggingsConfiguration noggings, TypeOfNogging typeOfNogging, ConfigurationType ct,
            bool extendEnds, Document doc)
        {
            var manager = new NoggingInfoVmsManager();
            var settings = noggings?.Noggings ?? new List<NoggingSettings>();
            for (var i = 0; i < settings.Count; i++)
            {
                manager.Add(NoggingVmFactory.CreateStandard(settings[i], ct, typeOfNogging, i + 1, _typesFilter, extendEnds, doc));
            }
            return manager;
        }
    }
}

/*
 * Rebuilds the framing settings form's tree of node view-models and its tabs when the
 * configuration type changes, and pushes one changed rule parameter out to many parameter groups.
 * Both rebuild methods read the current structural material type from global state, replace the
 * form window's mark configuration, choose a tree-node info object for the type, copy it into
 * TreeInfo and then into TreeTabs, rename the Nogging tab's parameter group, and finish with
 * SetTabNames. For siding, batten and log types they first rebuild the nogging rule parameters,
 * and the Op variant also resets the opening common parameters. Most steps sit in empty catch
 * blocks, so a throwing step only skips the rest of its own try block.
 */
using System;
using System.Linq;

using MideLia.BimModeling;
using MideLia.BimModeling.MarkPlacement.NameIRule;
using MideLia.CommonControls.Dialogs;
using MideLia.CommonControls.UsingFileDialog;
using MideLia.Revit.FramingExtensions4D.Classes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Jsons;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.Controls.Panels;
using MideLia.Revit.WPFStyles.Dialogs;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Revit.WPFStyles.Panels.Controls.RuleParameters;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using IndexOutOfRangeException = System.IndexOutOfRangeException;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Логика взаимодействия для DefaultFrameInfoWPF.xaml
    /// </summary>
    public partial class DefaultFrameInfoWPF
    {


        #region Методы
        /// <summary>
        /// If _defaultsFrameInfo is null, neither branch of the second switch changes anything, so
        /// TreeInfo and TreeTabs keep their previous contents, but tab names are still refreshed at
        /// the end.
        /// </summary>
        private void ReInitByConfigurationType(ConfigurationType ct)
        {
            try
            {
                // Read once here, so the tree info, the nogging managers and SetTabNames all work
                // with the same material type.
                var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
                _formWindow.MarkConf = MarkConfig.GetConfig(ct, null, null);
                // Serves as the result for Wood, Steel, SecondaryFrame and any type not listed
                // below. The five listed types replace it with a dedicated factory, and none of
                // those factories receive the material type.
                var info = new TreeNodesInfoVM(_frameType, mt);
                switch (ct)
                {
                    case ConfigurationType.VerticalSiding:
                        {
                            info = TreeNodesInfoVM.GetVerticalSidingInfo(_frameType);
                            break;
                        }
                    case ConfigurationType.Siding:
                        {
                            info = TreeNodesInfoVM.GetSidingInfo(_frameType);
                            break;
                        }
                    case ConfigurationType.Batting:
                        {
                            info = TreeNodesInfoVM.GetBattenInfo(_frameType);
                            break;
                        }
                    case ConfigurationType.WoodNailer:
                        {
                            info = TreeNodesInfoVM.GetNailerInfo(_frameType, ct);
                            break;
                        }
                    case ConfigurationType.WoodLog:
                        {
                            info = TreeNodesInfoVM.GetLogInfo(_frameType);
                            break;
                        }
                }

                // A separate try, so a failure while updating the tree still lets SetTabNames at
                // the end of the method run.
                try
                {
                    switch (ct)
                    {
                        // For these framing types only the tree is refreshed and the vertical
                        // studs group is shown. The nogging rule parameters are not rebuilt here.
                        case ConfigurationType.Wood:
                        case ConfigurationType.Steel:
                        case ConfigurationType.WoodNailer:
                        case ConfigurationType.SecondaryFrame:
                            {
                                if (_defaultsFrameInfo != null)
                                {
                                    _defaultsFrameInfo.DefaultVerticalStudsInfo.IsVisible = true;

                                    // TreeInfo must take the new info before it is copied into
                                    // TreeTabs. Reversing these two calls would push the previous
                                    // configuration's values into the tabs.
                                    info.SetTo(TreeInfo);
                                    TreeInfo.SetTo(TreeTabs);

                                    // обновим параметр без обновления этой VM
                                    try
                                    {
                                        // First throws when no tab has the TAG "Nogging". The
                                        // empty catch then swallows it, and the group name simply
                                        // stays unchanged.
                                        var tabVm = TreeTabs.First(x => x.TAG == "Nogging");

                                        if (tabVm != null)
                                        {
                                            var par = tabVm.RuleParamProvider.First(x => x.TAG == "Nogging");

                                            if (par != null)
                                            {
                                                // As the comment above says, only GroupName is
                                                // written, so the tab's view-model is not rebuilt.
                                                par.GroupName = TreeInfo.Nogging.DisplayName;
                                            }
                                        }
                                    }
                                    catch { }
                                }


                                break;
                            }
                        // For these types the noggings are rebuilt before the tree is copied, so
                        // the tabs receive the regenerated parameters.
                        case ConfigurationType.WoodLog:
                        case ConfigurationType.Siding:
                        case ConfigurationType.Batting:
                        case ConfigurationType.VerticalSiding:
                            {
                                if (_defaultsFrameInfo != null)
                                {
                                    try
                                    {
                                        // The managers are optional: a null one is skipped. All
                                        // four calls share one try, so an exception in one skips
                                        // the calls after it, while the tree copy below still
                                        // runs.
                                        StandartNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                        VerticalNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                        // The free vertical noggings use the private overload with
                                        // the flag set to true, which sets its bay count to zero
                                        // before its parameters are rebuilt.
                                        SetNoggings(_verticalFreeNoggingInfoVM, ct, mt, true);
                                        CutOpeningNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                    }
                                    catch { }

                                    info.SetTo(TreeInfo);
                                    TreeInfo.SetTo(TreeTabs);

                                    // обновим параметр без обновления этой VM
                                    try
                                    {
                                        var tabVm = TreeTabs.First(x => x.TAG == "Nogging");

                                        // The ?. only matters for a null element. When the tab is
                                        // missing, First on the previous line has already thrown
                                        // into the catch below.
                                        var par = tabVm?.RuleParamProvider.First(x => x.TAG == "Nogging");

                                        if (par != null)
                                        {
                                            par.GroupName = TreeInfo.Nogging.DisplayName;
                                        }
                                    }
                                    catch { }

                                }

                                break;
                            }
                    }
                }
                catch { }

                // Reached for every configuration type unless something before the inner try
                // threw.
                TreeInfo.SetTabNames(TreeTabs, mt);
            }
            catch { }
        }
        /// <summary>
        /// Sets the bay count to zero only for free vertical noggings, recreates the rule
        /// parameters from the document, material classes, configuration type and material type,
        /// and then raises PropertyChangedMy for two parameters. The insert-rule notification has
        /// its own try, so a missing "insertNoggings_Rule" does not stop the beam-type
        /// notification.
        /// </summary>
        private void SetNoggings(NoggingInfoVM noggingInfoVm, ConfigurationType ct, StructuralMaterialType mt, bool isFreeVerticalNoggings)
        {
            if (isFreeVerticalNoggings)
            {
                // This happens before CreateRuleParameters is called.
                noggingInfoVm._base1.NumberOfBays = 0;
            }

            noggingInfoVm.CreateRuleParameters(_doc, "", _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt, false);

            try
            {
                try
                {
                    noggingInfoVm.PropertyChangedMy(noggingInfoVm.RuleParameters.First(x => x.Name == "insertNoggings_Rule"));
                }
                catch { }

                // The parameter name is the group name with "ruleBeamType" appended, so a group
                // named "Nogging" looks for "NoggingruleBeamType". If no parameter matches, First
                // throws and the catch ends the method.
                noggingInfoVm.PropertyChangedMy(noggingInfoVm.RuleParameters.First(x => x.Name == noggingInfoVm._base1.GroupName + "ruleBeamType"));
            }
            catch { }
        }

        /// <summary>
        /// Overload for cut-opening noggings. It always zeroes the bay count, rebuilds the
        /// parameters without a configuration type, and raises only the beam-type notification.
        /// </summary>
        private void SetNoggings(CutOpeningsInfoVM noggingInfoVm, ConfigurationType ct, StructuralMaterialType mt)
        {
            noggingInfoVm._base1.NumberOfBays = 0;
            noggingInfoVm.CreateRuleParameters(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, mt);

            try
            {
                noggingInfoVm.PropertyChangedMy(noggingInfoVm.RuleParameters.First(x => x.Name == noggingInfoVm._base1.GroupName + "ruleBeamType"));
            }
            catch { }
        }

        /// <summary>
        /// Works like ReInitByConfigurationType, with three differences. For framing types it
        /// copies the tree without checking _defaultsFrameInfo and without showing the vertical
        /// studs group. It looks up the Nogging tab with FirstOrDefault. For siding, batten and log
        /// types it also resets the opening common parameters before the noggings.
        /// </summary>
        private void ReInitByConfigurationTypeOp(ConfigurationType ct)
        {
            try
            {
                var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
                _formWindow.MarkConf = MarkConfig.GetConfig(ct, null, null);
                var info = new TreeNodesInfoVM(_frameType, mt);
                switch (ct)
                {
                    case ConfigurationType.VerticalSiding:
                        {
                            info = TreeNodesInfoVM.GetVerticalSidingInfo(_frameType);
                            break;
                        }
                    case ConfigurationType.Siding:
                        {
                            info = TreeNodesInfoVM.GetSidingInfo(_frameType);
                            break;
                        }
                    case ConfigurationType.Batting:
                        {
                            info = TreeNodesInfoVM.GetBattenInfo(_frameType);
                            break;
                        }
                    case ConfigurationType.WoodNailer:
                        {
                            info = TreeNodesInfoVM.GetNailerInfo(_frameType, ct);
                            break;
                        }
                    case ConfigurationType.WoodLog:
                        {
                            info = TreeNodesInfoVM.GetLogInfo(_frameType);
                            break;
                        }
                }

                try
                {
                    switch (ct)
                    {
                        case ConfigurationType.Wood:
                        case ConfigurationType.Steel:
                        case ConfigurationType.WoodNailer:
                        case ConfigurationType.SecondaryFrame:
                            {
                                info.SetTo(TreeInfo);
                                TreeInfo.SetTo(TreeTabs);

                                // обновим параметр без обновления этой VM
                                try
                                {
                                    // FirstOrDefault returns null instead of throwing, so in this
                                    // branch the null checks do the work when there is no Nogging
                                    // tab.
                                    var tabVm = TreeTabs.FirstOrDefault(x => x.TAG == "Nogging");

                                    if (tabVm != null)
                                    {
                                        var par = tabVm.RuleParamProvider.FirstOrDefault(x => x.TAG == "Nogging");

                                        if (par != null)
                                        {
                                            par.GroupName = TreeInfo.Nogging.DisplayName;
                                        }
                                    }
                                }
                                catch { }

                                break;
                            }
                        case ConfigurationType.WoodLog:
                        case ConfigurationType.Siding:
                        case ConfigurationType.Batting:
                        case ConfigurationType.VerticalSiding:
                            {
                                if (_defaultsFrameInfo != null)
                                {
                                    try
                                    {
                                        // Kоробочные элементы
                                        try
                                        {
                                            // Runs only when opening settings exist. It has its
                                            // own try, so a failure here does not prevent the
                                            // nogging rebuild that follows.
                                            if (_fOpeningSettings != null)
                                            {
                                                // The fixed stud-count values are written into the
                                                // current parameters first, and CreateRuleParameters
                                                // is called only after that, using the opening
                                                // settings.
                                                SetCommonOpInfoValues2(_openingVmsManager.OpeningCommonOp);

                                                _openingVmsManager.OpeningCommonOp.CreateRuleParameters(_fOpeningSettings, _doc,
                                                    _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes);

                                                // The opening common group is hidden after its
                                                // parameters are rebuilt.
                                                _openingVmsManager.OpeningCommonOp.IsVisible = false;
                                            }
                                        }
                                        catch { }

                                        StandartNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                        VerticalNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                        SetNoggings(_verticalFreeNoggingInfoVM, ct, mt, true);
                                        CutOpeningNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                    }
                                    catch { }

                                    info.SetTo(TreeInfo);
                                    TreeInfo.SetTo(TreeTabs);

                                    // обновим параметр без обновления этой VM
                                    try
                                    {
                                        // Unlike the framing branch above, First throws here when
                                        // the Nogging tab is missing, and the catch then skips the
                                        // rename.
                                        var tabVm = TreeTabs.First(x => x.TAG == "Nogging");

                                        if (tabVm != null)
                                        {
                                            var par = tabVm.RuleParamProvider.First(x => x.TAG == "Nogging");

                                            if (par != null)
                                            {
                                                par.GroupName = TreeInfo.Nogging.DisplayName;
                                            }
                                        }
                                    }
                                    catch { }
                                }

                                break;
                            }
                    }
                }
                catch { }

                // Runs for every configuration type unless the outer try failed earlier.
                TreeInfo.SetTabNames(TreeTabs, mt);
            }
            catch { }
        }

        /// <summary>
        /// Writes fixed values into named opening parameters. Each write has its own try, so a
        /// missing parameter skips only that write. With floorFrame false, both trimmer counts are
        /// set to "0" and both cripple rules are set to "9999999". With floorFrame true, the
        /// trimmer counts are set to "0" and the bottom cripple rule copies the top one.
        /// </summary>
        public void SetCommonOpInfoValues2(CommonOpInfo opInfo, bool floorFrame = false)
        {
            try
            {
                // Дополнительные параметры ПГ
                try
                {
                    opInfo.RuleParameters.First(x => x.Name == "TopTrimmerStudCount").ValueString = "0";
                }
                catch { }

                if (!floorFrame)
                {
                    try
                    {
                        opInfo.RuleParameters.First(x => x.Name == "TopCrippleStudCount_Rule").ValueString = "9999999";
                    }
                    catch { }
                }

                try
                {
                    opInfo.RuleParameters.First(x => x.Name == "BottomTrimmerStudCount").ValueString = "0";
                }
                catch { }

                if (!floorFrame)
                {
                    try
                    {
                        opInfo.RuleParameters.First(x => x.Name == "BottomCrippleStudCount_Rule").ValueString = "9999999";
                    }
                    catch { }
                }

                if (floorFrame)
                {
                    try
                    {
                        // The top cripple rule is not written when floorFrame is true, so the
                        // bottom rule receives whatever value the top one already held.
                        opInfo.RuleParameters.First(x => x.Name == "BottomCrippleStudCount_Rule").ValueString = opInfo.RuleParameters.First(x => x.Name == "TopCrippleStudCount_Rule").ValueString;
                    }
                    catch { }
                }

            }
            catch { }
        }

        /// <summary>
        /// Propagates a change of the rule parameter called name, through CommonSettingsVm, to
        /// plates, vertical studs, bracing, joins, frame ends, ridges, noggings and additional
        /// elements. The first argument is true for plates, vertical noggings and horizontal
        /// additional elements, and false for all other groups. The groups are split across try
        /// blocks, so an exception skips only the remaining groups of its block.
        /// </summary>
        private void CopyValuesSetChanged(string name)
        {
            try
            {
                // Each of the plate manager's parameter sets is processed, and all of them get the
                // same arguments.
                _plateVmsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(true, x, "", name);
                });
            }
            catch { }

            try
            {
                CommonSettingsVm.CopyValuesSetChanged(false, _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters, _defaultsFrameInfo.DefaultVerticalStudsInfo.GroupName, name);
            }
            catch { }

            // The four size and beam-type names are excluded from bracing. For example, name
            // "ruleWidth" leaves both bracing groups untouched, while joins and noggings still
            // receive it. This block is outside any try, so an exception here reaches the caller
            // and skips every later group.
            if (name != "ruleDepthByCore" && name != "ruleBeamType" && name != "ruleWidth" &&
                name != "ruleDepth")
            {
                CommonSettingsVm.CopyValuesSetChanged(false, _bracingInfoVM.RuleParameters, _bracingInfoVM.GroupName, name);
                CommonSettingsVm.CopyValuesSetChanged(false, _bracingCornerInfoVM.RuleParameters, _bracingCornerInfoVM.GroupName, name);
            }

            try
            {
                // Here the group names are fixed strings rather than a view-model's GroupName, so
                // the same parameter set is processed once for each of the two names.
                CommonSettingsVm.CopyValuesSetChanged(false, _bracingGroupInfoVM.RuleParameters, "CommonTypeInfoBase", name);
                CommonSettingsVm.CopyValuesSetChanged(false, _bracingGroupInfoVM.RuleParameters, "HorizontalTypeVm", name);

                CommonSettingsVm.CopyValuesSetChanged(false, lJoinInfoOuter.RuleParameters, "CommonTypeInfoBase", name);
                CommonSettingsVm.CopyValuesSetChanged(false, lJoinInfoInternal.RuleParameters, "CommonTypeInfoBase", name);
                CommonSettingsVm.CopyValuesSetChanged(false, tJoinInfo.RuleParameters, "CommonTypeInfoBase", name);

                VJoinsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name);
                });

                FreeJoinsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name);
                });

                if (_bothFrameEndsModifyVm != null)
                {
                    _bothFrameEndsModifyVm.ExecuteOnRuleParameters(x =>
                    {
                        CommonSettingsVm.CopyValuesSetChanged(false, x, "CommonTypeInfoBase", name);
                    });
                }

                // Every join source has already been processed for "CommonTypeInfoBase" and is
                // processed again for "LNonRotatableType". The shared try means an earlier failure
                // skips this second pass.
                CommonSettingsVm.CopyValuesSetChanged(false, lJoinInfoOuter.RuleParameters, "LNonRotatableType", name);
                CommonSettingsVm.CopyValuesSetChanged(false, lJoinInfoInternal.RuleParameters, "LNonRotatableType", name);
                CommonSettingsVm.CopyValuesSetChanged(false, tJoinInfo.RuleParameters, "LNonRotatableType", name);

                FreeJoinsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "LNonRotatableType", name);
                });

                if (_bothFrameEndsModifyVm != null)
                {
                    _bothFrameEndsModifyVm.ExecuteOnRuleParameters(x =>
                    {
                        CommonSettingsVm.CopyValuesSetChanged(false, x, "LNonRotatableType", name);
                    });
                }

                VJoinsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "LNonRotatableType", name);
                });
            }
            catch { }

            try
            {
                // The ridge manager is optional, so when it is null this step is skipped without
                // an exception.
                _ridgeVmsManager?.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x, "", name);
                });
            }
            catch { }

            try
            {
                // Each nogging item supplies its own RuleParameters and GroupName. The managers
                // are called without ?., so a null manager throws and the catch skips the rest of
                // this block, including the free nogging and additional-element groups.
                StandartNoggingsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(false, x.RuleParameters, x.GroupName, name);
                });

                VerticalNoggingsManager.ExecuteOnRuleParameters(x =>
                {
                    CommonSettingsVm.CopyValuesSetChanged(true, x.RuleParameters, x.GroupName, name);
                });

                CommonSettingsVm.CopyValuesSetChanged(false, _verticalFreeNoggingInfoVM.RuleParameters, _verticalFreeNoggingInfoVM.GroupName, name);
                CommonSettingsVm.CopyValuesSetChanged(false, _verAdditionalElementInfoVM.RuleParameters, _verAdditionalElementInfoVM.GroupName, name);
                CommonSettingsVm.CopyValuesSetChanged(true, _horAdditionalElementInfoVM.RuleParameters, _horAdditionalElementInfoVM.GroupName, name);
            }
            catch { }
        }
        #endregion
    }
}

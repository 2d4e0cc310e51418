/*
 * Handles value changes in the default framing configuration window. It pushes the "set for all"
 * and copy flags through every rule parameter group, recomputes the first and last stud distances
 * (DGL1 and DGR1) when vertical stud spacing settings change, and refreshes a beam type preview
 * image. For stud edits, VerticalStudPropertyChanged calls Start, which reads SPLM and SPACING,
 * gets both distances from RecalculateDGR1 and writes them back under the shared _valueChanging
 * flag. Start2, End or Both then copy the stored values into the spacing view model for the chosen
 * SpacingType. Nearly every step sits in an empty catch, so a failure silently keeps the earlier
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.FramingExtensions4D.Forms.TreeViewInfo;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.Stairs.Plates.Forms.TreeViewInfo;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Utilities;
using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// Applies CommonSettingsVm.SetForAll to each rule parameter group of the form: plates,
        /// vertical studs, L, T, V and free joins, both-ends modifiers, ridges, noggings and
        /// additional elements. Both blocks below test the same condition, so they run together or
        /// not at all. For example, copyValues true, onlyDepthByCore false and setForAllIsTrue
        /// false skips everything. The first SetForAll argument is true only for plates, standard
        /// noggings and horizontal additional elements.
        /// </summary>
        private void CopyValuesSetReadOnly(bool copyValues, bool onlyDepthByCore = false,bool setForAllIsTrue = true)
        {
            try
            {
                if ( setForAllIsTrue || (!copyValues && !onlyDepthByCore))
                {
                    // The plate manager may be null, and the null-conditional call then skips
                    // plates without throwing.
                    _plateVmsManager?.ExecuteOnRuleParameters(x =>
                        CommonSettingsVm.SetForAll(true,x, s: "", copyValues, onlyDepthByCore));

                    CommonSettingsVm.SetForAll(false, _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters,
                        _defaultsFrameInfo.DefaultVerticalStudsInfo.GroupName, copyValues, onlyDepthByCore);
                    // Each join group is processed twice, first with the "CommonTypeInfoBase"
                    // group name and then with "LNonRotatableType" in the inner try below.
                    CommonSettingsVm.SetForAll(false, lJoinInfoOuter.RuleParameters, s: "CommonTypeInfoBase",
                        copyValues, onlyDepthByCore);
                    CommonSettingsVm.SetForAll(false, lJoinInfoInternal.RuleParameters, s: "CommonTypeInfoBase",
                        copyValues, onlyDepthByCore);
                    CommonSettingsVm.SetForAll(false, tJoinInfo.RuleParameters, s: "CommonTypeInfoBase",
                        copyValues, onlyDepthByCore);
                    VJoinsManager.ExecuteOnRuleParameters(x =>
                        CommonSettingsVm.SetForAll(false,x, s: "CommonTypeInfoBase", copyValues, onlyDepthByCore));
                    FreeJoinsManager.ExecuteOnRuleParameters(x =>
                        CommonSettingsVm.SetForAll(false,x, s: "CommonTypeInfoBase", copyValues, onlyDepthByCore));
                    if (_bothFrameEndsModifyVm != null)
                    {
                        _bothFrameEndsModifyVm.ExecuteOnRuleParameters(x =>
                            CommonSettingsVm.SetForAll(false,x, s: "CommonTypeInfoBase", copyValues, onlyDepthByCore));
                    }
                    // A failure in this second pass is swallowed and does not undo the
                    // "CommonTypeInfoBase" pass already applied above.
                    try
                    {
                        CommonSettingsVm.SetForAll(false, lJoinInfoOuter.RuleParameters,
                            s: "LNonRotatableType", copyValues, onlyDepthByCore);
                        CommonSettingsVm.SetForAll(false, lJoinInfoInternal.RuleParameters,
                            s: "LNonRotatableType", copyValues, onlyDepthByCore);
                        CommonSettingsVm.SetForAll(false, tJoinInfo.RuleParameters,
                            s: "LNonRotatableType", copyValues, onlyDepthByCore);
                        FreeJoinsManager.ExecuteOnRuleParameters(x =>
                            CommonSettingsVm.SetForAll(false,x, s: "LNonRotatableType",
                                copyValues, onlyDepthByCore));
                        if (_bothFrameEndsModifyVm != null)
                        {
                            _bothFrameEndsModifyVm.ExecuteOnRuleParameters(x =>
                                CommonSettingsVm.SetForAll(false,x, s: "LNonRotatableType",
                                    copyValues, onlyDepthByCore));
                        }
                        VJoinsManager.ExecuteOnRuleParameters(x =>
                            CommonSettingsVm.SetForAll(false,x, s: "LNonRotatableType", copyValues, onlyDepthByCore));
                    }
                    catch
                    {
                    }
                }
                // Same condition as the first block, written in a different order.
                if ((!copyValues && !onlyDepthByCore )||setForAllIsTrue)
                {
                    // A ridge failure is isolated here, so the nogging and additional element
                    // groups below are still processed.
                    try
                    {
                        _ridgeVmsManager?.ExecuteOnRuleParameters(x =>
                            CommonSettingsVm.SetForAll(false,x, s: "", copyValues, onlyDepthByCore));
                    }
                    catch
                    {
                    }


                    try
                    {
                        // Nogging items supply their own RuleParameters and GroupName instead of a
                        // fixed group string.
                        StandartNoggingsManager.ExecuteOnRuleParameters(x =>
                            CommonSettingsVm.SetForAll(true,x.RuleParameters, x.GroupName, copyValues, onlyDepthByCore));
                        VerticalNoggingsManager.ExecuteOnRuleParameters(x =>
                            CommonSettingsVm.SetForAll(false,x.RuleParameters, x.GroupName, copyValues, onlyDepthByCore));
                        CommonSettingsVm.SetForAll(false, _verticalFreeNoggingInfoVM.RuleParameters,
                            _verticalFreeNoggingInfoVM.GroupName, copyValues, onlyDepthByCore);
                        CommonSettingsVm.SetForAll(false,_verAdditionalElementInfoVM.RuleParameters, _verAdditionalElementInfoVM.GroupName,copyValues, onlyDepthByCore);
                        CommonSettingsVm.SetForAll(true,_horAdditionalElementInfoVM.RuleParameters, _horAdditionalElementInfoVM.GroupName, copyValues, onlyDepthByCore);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Listens for property changes on vertical stud rule parameters. Only
        /// RuleParameterExtended senders are handled, and the parameter name chooses the reaction.
        /// </summary>
        public void VerticalStudPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (sender is RuleParameterExtended rp)
                {
                    // A change to SPLM or SPACING only recomputes and stores DGL1 and DGR1 through
                    // Start.
                    if (rp.Name == "SPLM" ||
                        rp.Name == "SPACING")
                    {
                        Start();
                    }
                    else if (rp.Name == "ruleStudSpacingVM")
                    {
                        // Start runs before the spacing type is read, so the view model copies
                        // made below pick up the freshly stored DGL1 and DGR1.
                        Start();
                        // ValueString must hold a SpacingType name. If it does not parse, nothing
                        // past Start runs.
                        if (Enum.TryParse(rp.ValueString, out SpacingType result))
                        {
                            var spacingParameter = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "SPACING");
                            if (spacingParameter != null)
                            {
                                // SPACING is made visible and editable by default, and only
                                // FreeBoth hides and locks it again. Switching from FreeBoth to
                                // Start therefore re-enables it.
                                spacingParameter.IsVisible = true;
                                spacingParameter.ReadOnly = false;
                            }
                            // The "as" cast yields null for any other ValueObject type, and
                            // Start2, End and Both then do nothing.
                            var vm = rp.ValueObject as VerticalSpacingVM;

                            switch (result)
                            {
                                case SpacingType.Start:
                                    Start2(vm);
                                    break;
                                case SpacingType.End:
                                    End(vm);
                                    break;
                                case SpacingType.Both:
                                    Both(vm);
                                    break;
                                case SpacingType.FreeBoth:
                                    if (spacingParameter != null)
                                    {
                                        spacingParameter.IsVisible = false;
                                        spacingParameter.ReadOnly = true;
                                    }
                                    break;
                            }

                        }
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Reacts only when the sender is the whole beam type parameter collection, and rebuilds
        /// the preview from it.
        /// </summary>
        public void BeamTypePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (sender is ObservableCollectionEx<RuleParameterExtended> beamTypeParameters)
                {
                    SetTypePreviewImage(beamTypeParameters);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows a 128 by 128 preview of the element type named by the first parameter whose name
        /// contains "ruleBeamType". This happens only when a "ruleParG" parameter exists and is
        /// visible. Its ValueString is passed to Document.GetElement as a string identifier, and a
        /// non-type element leaves the current image unchanged.
        /// </summary>
        public void SetTypePreviewImage(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            try
            {
                if (ruleParameters != null)
                {
                    var parG = ruleParameters.FindParameter("ruleParG");

                    if (parG != null && parG.IsVisible)
                    {
                        var par = ruleParameters.First(x => x.Name.Contains("ruleBeamType"));

                        if (par != null)
                        {
                            if (_doc.GetElement(par.ValueString) is ElementType et)
                            {
                                // The GDI+ preview bitmap is disposed by the using block once the
                                // conversion is done.
                                using (var bm = et.GetPreviewImage(new System.Drawing.Size(128, 128)))
                                {
                                    if (bm != null)
                                    {
                                        // GetHbitmap creates a GDI bitmap handle that the finally
                                        // block releases through DeleteObject, even when the
                                        // conversion throws.
                                        var hBitmap = bm.GetHbitmap();
                                        try
                                        {
                                            // The window's preview image is set to a WPF bitmap
                                            // built from the handle, with no palette and the full
                                            // source rectangle.
                                            _formWindow.ImageTypePreview = Imaging.CreateBitmapSourceFromHBitmap(
                                                hBitmap, IntPtr.Zero, Int32Rect.Empty,
                                                BitmapSizeOptions.FromWidthAndHeight(128, 128)
                                            );
                                        }
                                        finally
                                        {
                                            try
                                            {
                                                DeleteObject(hBitmap);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the stored distances into the view model for the End spacing type. In the default
        /// configuration form only DGR1 is shown and DGL1 is cleared; otherwise both values are
        /// copied.
        /// </summary>
        private void End(VerticalSpacingVM vm)
        {
            if (vm != null)
            {
                if (vm.FormDefaultConfig)
                {
                    vm.RuleCalculatedDGR1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                        .First(x => x.Name == "DGR1")
                        .ValueString;
                    vm.RuleCalculatedDGL1.ValueString = "";
                }
                else
                {
                    vm.RuleCalculatedDGL1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                        .First(x => x.Name == "DGL1")
                        .ValueString;
                    vm.RuleCalculatedDGR1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                        .First(x => x.Name == "DGR1")
                        .ValueString;
                }
            }
        }

        /// <summary>
        /// For the Both spacing type, both calculated fields are filled from the stored DGL1 value.
        /// In RecalculateDGR1, Both gives the two distances equal values.
        /// </summary>
        private void Both(VerticalSpacingVM vm)
        {
            try
            {
                if (vm != null)
                {
                    vm.RuleCalculatedDGL1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                        .First(x => x.Name == "DGL1")
                        .ValueString;
                    vm.RuleCalculatedDGR1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                        .First(x => x.Name == "DGL1")
                        .ValueString;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads SPLM and SPACING as lengths, falling back to the stud info SPLM and Spacing. It
        /// gets DGL1 and DGR1 from RecalculateDGR1 and stores them on the stud rule parameters.
        /// With no frame assigned both distances stay 0, so 0 is written to both.
        /// </summary>
        private void Start(VerticalSpacingVM vm = null)
        {
            try
            {
                var newSPLM = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "SPLM")
                    .GetValueDoubleFromDoubleOfFractional(_doc, UnitType.UT_Length,
                        _defaultsFrameInfo.DefaultVerticalStudsInfo.SPLM);

                var Spacing = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "SPACING")
                    .GetValueDoubleFromDoubleOfFractional(_doc, UnitType.UT_Length,
                        _defaultsFrameInfo.DefaultVerticalStudsInfo.Spacing);
                double newDGL1 = 0;
                double newDGR1 = 0;
                if (_frame != null)
                {
                    RecalculateDGR1(_doc, _frame.SideSegments, _defaultsFrameInfo.DefaultVerticalStudsInfo.Width,
                        newSPLM, Spacing,
                        out newDGL1, out newDGR1);
                }

                // _valueChanging blocks nested writes. While it is set, a re-entrant Start call,
                // for example one caused by change notifications from SetValueDouble, computes but
                // does not store.
                if (!_valueChanging)
                {
                    _valueChanging = true;
                    _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGL1")
                        .SetValueDouble(_doc, UnitType.UT_Length, newDGL1, true);
                    _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "DGR1")
                        .SetValueDouble(_doc, UnitType.UT_Length, newDGR1, true);
                    _valueChanging = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Counterpart of End for the Start spacing type. The default configuration form shows only
        /// DGL1 and clears DGR1; otherwise both values are copied.
        /// </summary>
        private void Start2(VerticalSpacingVM vm = null)
        {
            if (vm != null)
            {
                if (vm.FormDefaultConfig)
                {
                    vm.RuleCalculatedDGL1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                        .First(x => x.Name == "DGL1")
                        .ValueString;
                    vm.RuleCalculatedDGR1.ValueString = "";
                }
                else
                {
                    vm.RuleCalculatedDGL1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                        .First(x => x.Name == "DGL1")
                        .ValueString;
                    vm.RuleCalculatedDGR1.ValueString = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters
                        .First(x => x.Name == "DGR1")
                        .ValueString;
                }
            }
        }


        /// <summary>
        /// Computes the usable stud length of the frame and derives the first (left) and last
        /// (right) stud distances from it. A default pair is computed first and then replaced for
        /// the Start, Both or End types. Both outputs start at 0, and any exception keeps whatever
        /// was assigned before it.
        /// </summary>
        public void RecalculateDGR1(Document doc,
            List<EndFrameSegment> sideSegments,
            double verticalSegmentB,
            double newSPLM, double Spacing,
            out double newDGL1, out double newDGR1)
        {
            newDGL1 = 0;
            newDGR1 = 0;

            try
            {
                var length = 0d;

                try
                {
                    // A failure here leaves length at 0 and falls through to the side segment
                    // fallback.
                    length = TotalFrameUtils.GetFrameWidth(doc, sideSegments, null, _frame);
                }
                catch
                {
                }

                // The fallback uses the distance between the profile lines of the first two side
                // segments plus the stud width. For example, 3000 between the lines plus a width
                // of 45 gives 3045. Fewer than two side segments throws into the outer catch,
                // leaving both outputs 0.
                if (DoubleUtilities.IsDoublesEqual(length, 0))
                {
                    length = IntersectUtil.GetDistanceBetweenParallelLines(doc,
                            sideSegments[0].ProfileCurve.GetLine(),
                            sideSegments[1].ProfileCurve.GetLine()) +
                        verticalSegmentB;
                }


                // Holds the tool setting that allows the first or last spacing to exceed the stud
                // spacing, and is passed to every RecalculateDglrFromSpacing call.
                var isDoublesEqual = _frame.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing;
                newDGL1 = CommonFrameInfo.RecalculateDglrFromSpacing(Spacing, newSPLM, true, isDoublesEqual);

                // The frame's own side offsets are overridden by the LeftOffset and RightOffset
                // rule parameters when those exist. Each override has its own try, so one failing
                // does not affect the other.
                var leftOffset = _frame.GetSideOffset(FrameSide.Left);
                var rightOffset = _frame.GetSideOffset(FrameSide.Right);
                try
                {
                    var rule = _defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters.FirstOrDefault(x => x.Name == "LeftOffset");
                    if (rule != null)
                    {
                        leftOffset = rule.GetValueDoubleFromDoubleOfFractional(_doc,UnitType.UT_Length,0);
                    }
                }
                catch
                {
                }

                try
                {
                    var rule = _defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters.FirstOrDefault(x => x.Name == "RightOffset");
                    if (rule != null)
                    {
                        rightOffset = rule.GetValueDoubleFromDoubleOfFractional(_doc,UnitType.UT_Length,0);
                    }
                }
                catch
                {
                }

                // The default DGR1 is computed from what remains after both offsets and DGL1. For
                // example, length 3045, offsets 0 and DGL1 600 pass 2445.
                var dgr1 = CommonFrameInfo.RecalculateDglrFromSpacing(length - leftOffset - rightOffset - newDGL1, newSPLM, true,
                    isDoublesEqual);

                // A zero remainder result is replaced by SPLM, so the last distance never comes
                // out as 0 here.
                if (DoubleUtilities.IsDoublesEqual(dgr1, 0))
                {
                    newDGR1 = newSPLM;
                }
                else
                {
                    newDGR1 = dgr1;
                }

                // A missing "ruleStudSpacingVM" parameter throws into the outer catch after both
                // outputs are already assigned, so the default pair above is returned.
                var root = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "ruleStudSpacingVM");
                var vm = root.ValueObject as VerticalSpacingVM;

                if (vm != null)
                {
                    var eSpacingType = vm.StudSpacingType;

                    var _newSPLM = newSPLM;
                    var spacing = Spacing;

                    // Spacing types without a case, such as FreeBoth, keep the default pair
                    // computed above.
                    switch (eSpacingType)
                    {
                        // For Start, the left distance comes from the spacing. The right distance
                        // comes from the length minus both offsets and the full spacing, with the
                        // flag false.
                        case SpacingType.Start:
                            newDGR1 = CommonFrameInfo.RecalculateDglrFromSpacing(
                                length - leftOffset - rightOffset - spacing,
                                _newSPLM,
                                false, isDoublesEqual);
                            newDGL1 = CommonFrameInfo.RecalculateDglrFromSpacing(spacing, _newSPLM, true, isDoublesEqual);
                            break;
                        // For Both, one value derived from the spacing is used for both ends.
                        case SpacingType.Both:
                            newDGR1 = CommonFrameInfo.RecalculateDglrFromSpacing(spacing, _newSPLM, true, isDoublesEqual);
                            newDGL1 = newDGR1;
                            break;
                        // For End, the right distance comes from the spacing. The left distance
                        // takes the remainder after both offsets and that right distance.
                        case SpacingType.End:
                            newDGR1 = CommonFrameInfo.RecalculateDglrFromSpacing(spacing, _newSPLM, true,
                                isDoublesEqual);
                            newDGL1 = CommonFrameInfo.RecalculateDglrFromSpacing(length - leftOffset - rightOffset - newDGR1,
                                _newSPLM, false, isDoublesEqual);
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        public TreeNodesInfoVM TreeInfo { get { return treeInfo; } set { treeInfo = value; } }
        public ObservableCollectionEx<NameIRuleParameterProviderExtended> TreeTabs { get { return treeTabs; } set { treeTabs = value; } }
        public IMultiConfigController FormMultiConfigController { get { return _formMultiConfigController; } set { _formMultiConfigController = value; } }

        public CommonFramingSettingsVM CommonSettingsVm { get { return commonSettingsVM; } set { commonSettingsVM = value; } }
        public NoggingBlockVm HorAdditionalElementInfoVm { get { return _horAdditionalElementInfoVM; } set { _horAdditionalElementInfoVM = value; } }
        /// <summary>
        /// Start and RecalculateDGR1 read this frame. With it null, Start stores 0 for both
        /// distances.
        /// </summary>
        public TotalFrame Frame { get { return _frame; } set { _frame = value; } }
        public AdditionalElementCreateData AdditionlElementInfo { get { return _additionlElementInfo; } set { _additionlElementInfo = value; } }
        public int Mode { get { return _mode; } set { _mode = value; } }
        public VerAdditionalElementVM VerAdditionalElementInfoVm { get { return _verAdditionalElementInfoVM; } set { _verAdditionalElementInfoVM = value; } }
    }

}

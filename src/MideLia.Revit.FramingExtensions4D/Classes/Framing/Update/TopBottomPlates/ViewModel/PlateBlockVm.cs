/*
 * Edits a plate block's settings through rule parameters: rotate by slope, cut type and the count
 * of uncut plates through an opening, plus the custom join parameters from the base view model.
 * CreateRuleParameters builds the list and hooks change events. UpdateFromRuleParameters writes
 * the edited values back into PlateSettings. The uncut-plate count is kept no higher than the
 * block's total beam count, and with weak events enabled it is checked again whenever the block
 * items' Count changes or the item collection changes.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.App;
using MideLia.Revit.Family;
using MideLia.Revit.FramingExtensions4D.Classes.Bridging.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.VMs.Bases;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Geometry;
using MideLia.Revit.Global;
using MideLia.Revit.Global.Families;
using MideLia.Revit.LinearTransactions.Services;
using MideLia.Revit.WPFStyles;
using MideLia.Revit.WPFStyles.BasicControls;
using MideLia.Revit.WPFStyles.BasicControls.PropertyGrid;
using MideLia.Revit.WPFStyles.EventsHandlers;
using MideLia.Revit.WPFStyles.OtherElements;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.InputWindows;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Base.Plates.View.Settings.Base;
using MideLia.GlobalConstants;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs;
using GongSolutions.Wpf.DragDrop.Context;
using MideLia.Messages;
using ExtensionMethods;
using MoreProcessor;
using MideLia.Revit.App.Localization;
using MideLia.Utilities.Dimensioning;
using MideLia.Repository;
using MideLia.Revit.App.PickSearch.ExactObject;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.Support;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Revit.FramingExtensions4D.ViewModels;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    /// <summary>
    /// The instance reads and writes the PlateSettings object passed in, so edits reach the
    /// caller's settings when UpdateFromRuleParameters runs.
    /// </summary>
    public class PlateBlockVm : Joins.CustomFramingJoins.ViewModel.CustomJoinVmBase
    {
        private readonly PlateSettings _plateSettings;
        private Mark.StudType _studType;
        private bool _newFormulasEnabled;

        public PlateBlockVm(PlateSettings plateSettings, bool extendEndsEnabed, StudType studType, bool isInstanceConfiguration,
            TypesFilter typesFilter, Document doc, bool newFormulasEnabled)
            : base(plateSettings.Block, extendEndsEnabed, studType, isInstanceConfiguration, typesFilter, doc, false)
        {
            _newFormulasEnabled = newFormulasEnabled;
            _studType = studType;
            _plateSettings = plateSettings;

            GroupName = "NoggingBlock";
            TAG = "Nogging";
        }

        //------------------------------
        public void CreateRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
        {
            // The rotate parameter shows the inverse of DoNotRotateBySlope. Its last argument is
            // true only when the stud type is not a top cover or bottom pad and the host is not a
            // floor frame. The count parameter's flag follows IsBottomPlateOrBottomPad.
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                RuleParameterExtended.CreateBooleanParameter("DoNotRotateBySlope", Ac.Mui.Localization.GetString("globalCaptionRotateBySlope"), !_plateSettings.Settings.DoNotRotateBySlope, !_studType.IsTopCoverOrBottomPad() && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.FloorFrame),
                CreateCutTypeRule(),
                RuleParameterExtended.CreateIntParameter("CountOfUncutPlatesThroughOpening", Ac.Mui.Localization.GetString("globalCaptionCountOfUncutPlatesThroughOpeningRule"), _plateSettings.Settings.CountOfUncutPlatesThroughOpening, _studType.IsBottomPlateOrBottomPad(), null)
            };

            // Must run before the handlers are attached, because _ruleParameters is handled next
            // as a complete list.
            CreateCustomJoinRuleParameters(beamCache, ct, mt);

            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                // Only in the weak-event path do block item changes re-cap the count; otherwise
                // the cap is applied once at the end of this method.
                _ruleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy).MakeWeakSpecial(h => _ruleParameters.PropertyChanged -= h));
                _plateSettings.Block.Definition.Items.PropertyChanged += CustomConnectionItemsPropertyChanged;
                _plateSettings.Block.Definition.Items.CollectionChanged += CustomConnectionItemsCollectionChanged;
            }
            else
            {
                _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }
            // Caps the stored count right away, for example a stored 5 with 3 beams in total shows
            // 3.
            SynchronizeWithRowCount(GetCountOfUnSplitPlatesRp(), _plateSettings.Block.Definition.GetTotalBeamCount());
        }


        /// <summary>
        /// Each BridgingCutType name becomes a key captioned for the plate-with-studs subtype, and
        /// the current CutType name is selected. The rule is visible only when new formulas are
        /// enabled and the stud type is a top or bottom plate.
        /// </summary>
        public RuleParameterExtended CreateCutTypeRule()
        {
            var result = new RuleParameterExtended()
            {
                Name = "CutType",
                Caption = FramingLocalizationUtils.GetString("globalCaptionCutType")
            };
            foreach (BridgingCutType element in Enum.GetValues(typeof(BridgingCutType)))
            {
                result.AddKeyValue(Enum.GetName(typeof(BridgingCutType), element), BridgingCutTypeutils.GetCutTypeCaption(element, BridgingCutTypeSubTypes.PlateWithStuds));
            }

            result.ValueString = Enum.GetName(typeof(BridgingCutType), _plateSettings.Settings.CutType);
            result.SetDataType(typeof(string));
            result.ToolTipDescription = "Green";
            result.IsVisible = _newFormulasEnabled && _studType.IsTopOrBottomPlate();
            return result;
            
        }

        //----------------------
        private void CustomConnectionItemsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Count changes alter the total beam count, so other property changes are
            // ignored; a null argument is also ignored.
            if (e?.PropertyName == "Count")
            {
                SynchronizeWithRowCount(GetCountOfUnSplitPlatesRp(), _plateSettings.Block.Definition.GetTotalBeamCount());
            }
        }

        private void CustomConnectionItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SynchronizeWithRowCount(GetCountOfUnSplitPlatesRp(), _plateSettings.Block.Definition.GetTotalBeamCount());
        }

        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
        {
            // Forces the T join type and always passes false for isReadOnly, whatever value the
            // caller gave.
            _connectionType = WallJoinType.T;
            base.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
        }

        public void UpdateFromRuleParameters()
        {
            // The parameter names must match those used at creation; nameof yields
            // "DoNotRotateBySlope", "CountOfUncutPlatesThroughOpening" and "CutType". The boolean
            // is inverted both ways because the list shows rotate-by-slope.
            _plateSettings.Settings.DoNotRotateBySlope =!_ruleParameters.UpdateBoolean(nameof(_plateSettings.Settings.DoNotRotateBySlope), !_plateSettings.Settings.DoNotRotateBySlope);
            _plateSettings.Settings.CountOfUncutPlatesThroughOpening =_ruleParameters.UpdateInt(nameof(_plateSettings.Settings.CountOfUncutPlatesThroughOpening), _plateSettings.Settings.CountOfUncutPlatesThroughOpening);
            _plateSettings.Settings.CutType = _ruleParameters.UpdateEnum<BridgingCutType>(nameof(_plateSettings.Settings.CutType), _plateSettings.Settings.CutType);
            UpdateCustomJoinParameters();
        }

        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Lowers the value only when it exceeds count, and never raises it. The tooltip encodes
        /// the range, for example count 3 gives "maximum3;minimum0". A missing parameter leaves
        /// everything unchanged.
        /// </summary>
        private void SynchronizeWithRowCount(RuleParameterExtended rp, int count)
        {
            if (rp != null)
            {
                if (rp.GetValueInteger(_plateSettings.Settings.CountOfUncutPlatesThroughOpening) > count)
                {
                    rp.ValueString = count.ToString();
                }

                rp.ToolTipDescription = $"maximum{count};minimum0";
            }
        }

        /// <summary>
        /// May return null when the count parameter is absent; SynchronizeWithRowCount allows for
        /// that.
        /// </summary>
        private RuleParameterExtended GetCountOfUnSplitPlatesRp()
        {
            return _ruleParameters.FindParameter(nameof(_plateSettings.Settings.CountOfUncutPlatesThroughOpening));
        }
    }
}

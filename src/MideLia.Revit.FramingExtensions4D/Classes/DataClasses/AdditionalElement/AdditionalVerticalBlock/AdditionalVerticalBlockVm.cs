using System;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// View model of an added stud block: the custom join rows of the block's members plus the
    /// choice to place the block against an element picked outside the frame; that choice is
    /// passed to the form through the callback, so its OK button starts the pick.
    /// UpdateCustomJoinParameters writes the rows back to the settings.
    /// </summary>
    public class AdditionalVerticalBlockVm : CustomJoinVmBase
    {
        public const string SelectExternalElementRuleName = "ruleSelectExternalElement";

        private readonly AdditionalVerticalBlockSettings _settings;
        private readonly Action<bool> _selectExternalElementChanged;

        public AdditionalVerticalBlockVm(AdditionalVerticalBlockSettings settings, bool extendEndsEnabled, StudType studType,
            bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, Action<bool> selectExternalElementChanged, bool isLeft)
            : base(settings.Block, extendEndsEnabled, studType, isInstanceConfiguration, typesFilter, doc, isLeft)
        {
            _settings = settings;
            _selectExternalElementChanged = selectExternalElementChanged;
            GroupName = "AdditionalVerticalBlock";
            TAG = "CustomDisplayName";
        }

        /// <summary>
        /// The stud type the members of an added block are marked with.
        /// </summary>
        public static StudType GetStudType()
        {
            return StudType.AdditionalVerticalBlock;
        }

        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt,
            bool isReadOnly = true)
        {
            base.CreateCustomJoinRuleParameters(beamCache, ct, mt, isReadOnly);
            var select = RuleParameterExtended.CreateBooleanParameter(SelectExternalElementRuleName,
                FramingLocalizationUtils.GetString("globalCaptionSelectExternalElement", "Select external element"),
                _settings.SelectExternalElement);
            select.Group = GroupName;
            select.PropertyChanged += SelectExternalElementPropertyChanged;
            RuleParameters.Insert(0, select);
            _selectExternalElementChanged?.Invoke(_settings.SelectExternalElement);
        }

        public override void UpdateCustomJoinParameters()
        {
            base.UpdateCustomJoinParameters();
            _settings.SelectExternalElement = RuleParameters.UpdateBoolean(SelectExternalElementRuleName, _settings.SelectExternalElement);
        }

        private void SelectExternalElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var rule = sender as RuleParameterExtended;
            if (rule != null && e.PropertyName == nameof(RuleParameterExtended.ValueString))
            {
                _selectExternalElementChanged?.Invoke(rule.GetValueBoolean());
            }
        }
    }
}

/*
 * Builds the settings tree for the bottom trimmers of two joined openings and writes the edited
 * values back. CreateRuleParameters turns the left and right trimmer type lists of the joined
 * opening config into rule parameters and nests them under two group entries. It also keeps a flat
 * copy of every rule in _allParameters. UI edits arrive through PropertyChangedMy, which handles
 * beam-type changes and keeps the two bottom-cripple options mutually exclusive.
 * UpdateFromRuleParameters writes the values found in _allParameters back into
 * joinedOpeningConfig.BottomTrimmer, so it only finds rules once CreateRuleParameters has run.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using MideLia.Revit.WPFStyles.EventsHandlers;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class JoinedBottomTrimmerVM : JoinedOpenigComponentWithTypeVM
    {
        /// <summary>
        /// Flat list of every rule from both groups, looked up by name by the change handlers and
        /// the write-back code. It stays empty until CreateRuleParameters reaches its last step.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _allParameters = new ObservableCollectionEx<RuleParameterExtended>();
        /// <summary>
        /// Helper built on this view model that adds the stud count rule for each trimmer type row;
        /// created in CreateRuleParameters.
        /// </summary>
        private TrimmerBaseVm trimmerBaseDecorator;

        public JoinedBottomTrimmerVM(TypesFilter typesFilter)

            : base(typesFilter)
        {
            GroupName = TrimmerVM.GroupNameConst;
            StudsType = StudType.TopTrimmerStud;
            TAG = "CustomDisplayName";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionBottomCriples");
        }

        /// <summary>
        /// Must run before UpdateFromRuleParameters or any edit event, because it is what fills
        /// _allParameters, which both of them read.
        /// </summary>
        public void CreateRuleParameters(JoinedOpeningConfig joinedOpeningConfig

            , Document doc, BeamTypesCahce beamCache, ConfigurationType ct

        )
        {

            ObservableCollectionEx<RuleParameterExtended> allLeftParameters = new ObservableCollectionEx<RuleParameterExtended>();
            ObservableCollectionEx<RuleParameterExtended> allRightParameters = new ObservableCollectionEx<RuleParameterExtended>();

            // Both collections route their change notifications to PropertyChangedMy, through a
            // weak wrapper or directly depending on the global setting.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                allLeftParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(
                    (PropertyChangedEventHandler)PropertyChangedMy,
                    h => _ruleParameters.PropertyChanged -= h));
                allRightParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(
                    (PropertyChangedEventHandler)PropertyChangedMy,
                    h => _ruleParameters.PropertyChanged -= h));
            }
            else
            {
                allLeftParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
                allRightParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }

            // Hidden group that will carry the left collection. That collection ends up holding
            // every rule accumulated in RuleParameters below, not only the left trimmer rows.
            RuleParameterExtended designRuleGroup =
                new RuleParameterExtended
                {
                    Name = "bottomTrimersGroup",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionTrimmers"),
                    ValueObject = allLeftParameters,
                    IsVisible = false
                };

            // Visible group that holds the two bottom-cripple switches.
            var _rp = new RuleParameterExtended
            {
                Name = "bottomCripples",
                Caption = Ac.Mui.Localization.GetString("globalCaptionBottomCripple"),
                ValueObject = allRightParameters
            };
            designRuleGroup.ToolTipDescription = "Black";
            _rp.ToolTipDescription = "Black";
            var leftCaptioon = Ac.Mui.Localization.GetString("globalCaptionBottomTrimmerLeft");
            var rightCaptioon = Ac.Mui.Localization.GetString("globalCaptionBottomTrimmerRight");
            // For a door joined to a window, the two blocks are captioned by opening side instead
            // of by left and right.
            if (joinedOpeningConfig.JoinType == OpeningOpeningJoinType.DoorToWindow)
            {
                leftCaptioon = Ac.Mui.Localization.GetString("globalCaptionBottomTrimmerWindowSide");
                rightCaptioon = Ac.Mui.Localization.GetString("globalCaptionBottomTrimmerDoorSide");
            }

            Init(doc
                                , beamCache, ct,joinedOpeningConfig
                );
            // Must exist before AddBottomTrimmerBlock runs, because each row asks it for a stud
            // count rule.
            trimmerBaseDecorator = new TrimmerBaseVm(this);

            #region create ui

            // Shared counter that numbers rules across both blocks. With two left types and one
            // right type, the left rows get suffixes 1 and 2 and the right row gets 3, so no rule
            // name repeats.
            int index = 1;

            _ruleParameters.Add(
                     RuleParameterExtended.CreateBooleanParameter("TopBottomTrimmerIsPreassembled",
                         GroupIdent + FramingLocalizationUtils.GetString("globalCaptionPreassembled")
                             , joinedOpeningConfig.BottomTrimmer.IsPreassembled, true, null, false));
            _ruleParameters.Add(
                RuleParameterExtended.CreateBooleanParameter("DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow",
                    GroupIdent + FramingLocalizationUtils.GetString("globalCaptionDoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow")
                    , joinedOpeningConfig.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow,
                    GLOBAL_SETTINGS.OPEN_ALL_TREE, null, false));

            AddEmptyRule();

            AddBottomTrimmerBlock(joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes, ref index, leftCaptioon, Ac.Mui.Localization.GetString("globalCaptionBottomTrimmerStudCount"));
            AddEmptyRule();
            AddBottomTrimmerBlock(joinedOpeningConfig.BottomTrimmer.RightLayeredTypes, ref index, rightCaptioon, Ac.Mui.Localization.GetString("globalCaptionBottomTrimmerStudCount"));


            // Moves the rules accumulated in RuleParameters into the hidden trimmer group.
            // RuleParameters then gets a fresh collection, so it holds only the two group entries
            // added below.
            allLeftParameters.AddRange(RuleParameters);

            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();

            // These two switches are kept mutually exclusive by
            // UseTrimmerTypeForBottomCrippleChanged.
            allRightParameters.Add(RuleParameterExtended.CreateBooleanParameter("useFirstBottomTrimmerTypeForBottomCripple", GroupIdent + Ac.Mui.Localization.GetString("globalCaptionUseFirstBottomTrimmerTypeForBottomCripple")
                    , joinedOpeningConfig.BottomTrimmer.UseFirstTrimerTypeForBottomCripple, true, null, false));
            allRightParameters.Add(RuleParameterExtended.CreateBooleanParameter("useSecondBottomTrimmerTypeForBottomCripple", GroupIdent + Ac.Mui.Localization.GetString("globalCaptionUseSecondBottomTrimmerTypeForBottomCripple")
                , joinedOpeningConfig.BottomTrimmer.UseSecondTrimerTypeForBottomCripple, true, null, false));
            RuleParameters.Add(designRuleGroup);
            RuleParameters.Add(_rp);

            #endregion

            
            
            // The flat list is built last, so any lookup by name made before this point finds
            // nothing.
            _allParameters.AddRange(allLeftParameters);
            _allParameters.AddRange(allRightParameters);
        }

        /// <summary>
        /// Adds one row of rules per type in list order, suffixing every rule name with the running
        /// index and advancing it by one per type. An empty list adds nothing and leaves the index
        /// unchanged.
        /// </summary>
        private void AddBottomTrimmerBlock(TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> layeredTypes, ref int index, string beamCaption, string studCountCaption)
        {

            for (int i = 0; i < layeredTypes.Types.Count; i++)
            {
                SerializedTypeByDepthAndCount type = layeredTypes.Types[i];
                var current = index.ToString();


                var ruleBeamTypePostfix =
                    "ruleBeamType" + current;

                // The returned key is used to fill the type's dimensions and to get the symbol
                // whose width and height unit types drive the next two rules.
                var key = AddBeamTypeRule(ruleBeamTypePostfix, beamCaption, type, current, GLOBAL_STATE.GetCurrentStructuralMaterialType(), out var _, _typesFilter);

                var symbol = FillTypeDimensions(type, key);

                var uTB = FramingBeamUtils.GetBParameterUnitType(symbol);


                var uTH = FramingBeamUtils.GetHParameterUnitType(symbol);

                AddBeamWidthRule(type, "ruleWidth" + current, Ac.Mui.Localization.GetString("ruleWidth"), uTB);
                AddBeamDepthRule(type, "ruleDepth" + current, Ac.Mui.Localization.GetString("ruleDepth") , uTH);
                AddBeamRotateRule(index, Ac.Mui.Localization.GetString("globalCaptionRotate180"), type, GLOBAL_STATE.GetCurrentStructuralMaterialType());
                AddDepthByCoreRule(type, index);

                trimmerBaseDecorator.AddTrimmerStudCountRule(type, index, studCountCaption, false);
          
            

                index++;
            }
        }

        /// <summary>
        /// Each step sits in its own try block, so a failure in one step skips only that step and
        /// the remaining values are still written.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            try
            {
                if (joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes != null)
                {
                    // Left and right lists are read from the same flat list, with trailing
                    // arguments 1 and 2 respectively.
                    joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes.UpdateFromRuleParameters(_allParameters, GroupName, CustomNamesV, 1);
                }

                if (joinedOpeningConfig.BottomTrimmer.RightLayeredTypes != null)
                {
                    joinedOpeningConfig.BottomTrimmer.RightLayeredTypes.UpdateFromRuleParameters(_allParameters, GroupName, CustomNamesV, 2);
                }
            }
            catch
            {
                // ignored
            }
            try
            {
                if (joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes != null)
                {
                    // Every type's right-side stud count is made equal to its StudCount; for
                    // example, a StudCount of 2 sets StudCountRight to 2.
                    joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes.Types.ForEach(x => x.StudCountRight = x.StudCount);
                }
                if (joinedOpeningConfig.BottomTrimmer.RightLayeredTypes != null)
                {
                    joinedOpeningConfig.BottomTrimmer.RightLayeredTypes.Types.ForEach(x => x.StudCountRight = x.StudCount);
                }
            }
            catch
            {
                // ignored
            }
            try
            {
                // Both switches are read in one block, so a failure on the first one skips the
                // second as well.
                joinedOpeningConfig.BottomTrimmer.UseFirstTrimerTypeForBottomCripple = _allParameters.FindParameter("useFirstBottomTrimmerTypeForBottomCripple").GetValueBoolean();
                joinedOpeningConfig.BottomTrimmer.UseSecondTrimerTypeForBottomCripple = _allParameters.FindParameter("useSecondBottomTrimmerTypeForBottomCripple").GetValueBoolean();

            }
            catch
            {
                // ignored
            }
            try
            {
                joinedOpeningConfig.BottomTrimmer.IsPreassembled = _allParameters.UpdateBoolean("TopBottomTrimmerIsPreassembled",joinedOpeningConfig.BottomTrimmer.IsPreassembled);
               
            }
            catch
            {
                // ignored
            }
            try
            {
                joinedOpeningConfig.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow = _allParameters.UpdateBoolean("DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow", joinedOpeningConfig.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow);

            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Every change in either group lands here. Beam-type handling runs against the flat list
        /// first, then the cripple-option exclusion.
        /// </summary>
        public override void PropertyChangedMy(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            BeamTypePropertyChanged(sender, e, _allParameters);
                UseTrimmerTypeForBottomCrippleChanged(sender, e);
        }

       

        /// <summary>
        /// When one cripple switch is turned on while the other is on, the other is set to false
        /// through its string value; turning a switch off does nothing. If that write raises
        /// another notification, the false value matches neither branch, so handling stops there.
        /// </summary>
        private void UseTrimmerTypeForBottomCrippleChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                RuleParameterExtended ruleParameterExtended = sender as RuleParameterExtended;
                if (ruleParameterExtended?.Name == "useFirstBottomTrimmerTypeForBottomCripple" && ruleParameterExtended?.GetValueBoolean() == true)
                {
                    RuleParameterExtended o = _allParameters.FindParameter("useSecondBottomTrimmerTypeForBottomCripple");
                    if (o?.GetValueBoolean() == true)
                    {
                        o.ValueString = false.ToString();
                    }
                }
                else if (ruleParameterExtended?.Name == "useSecondBottomTrimmerTypeForBottomCripple" && ruleParameterExtended?.GetValueBoolean() == true)
                {
                    RuleParameterExtended o = _allParameters.FindParameter("useFirstBottomTrimmerTypeForBottomCripple");
                    if (o?.GetValueBoolean() == true)
                    {
                        o.ValueString = false.ToString();
                    }
                }
            }
            catch
            {
                //ignored
            }
        }

    }
}

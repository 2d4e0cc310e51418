/*
 * Holds the bottom-plate framing settings, or the bottom-pad settings when built with bottomPad
 * set, and converts them to and from an editable list of rule parameters. CreateRuleParameters
 * must run before the other members that read the lists: it stores the document, creates
 * _ruleParameters and _frameEndOffsetParameters anew, and fills them from the current property
 * values. PropertyChangedMy reacts to edits by keeping dependent parameters' read-only state and
 * upper bounds in step, then forwards the event. UpdateFromRuleParameters copies edited values
 * back into the properties and into AdditionalOffset. MigrateCutBottomPlateSettings turns a
 * cleared CutBottomPlate flag into a count of uncut plates.
 */
using MideLia.Common.Bundling;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using MideLia.Registration;
using Autodesk.Revit.DB;
using System.Windows.Controls;
using System.Windows;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Most rule parameter names are GroupName plus a fixed suffix, so GroupName must be the same
    /// when the parameters are built and when they are read back.
    /// </summary>
    public class BottomPlateFrameInfoSingle : StudGroupFrameInfoBase
    {

        /// <summary>
        /// Shown through the hidden ruleCutBottom parameter, which becomes read-only when the plate
        /// count is 0.
        /// </summary>
        public bool CutBottomPlate { get; set; } = true;

        /// <summary>
        /// Number of bottom plates; it is also the upper bound written into the uncut-plates rule's
        /// tooltip.
        /// </summary>
        public int Bottom_Plate_N
        { get; set; } = 1;

        /// <summary>
        /// Reset to 1 for a plain bottom plate; only the bottom pad shows it, bounded 1 to 5 by its
        /// tooltip string. It also caps BuildInPlaceRowNumber.
        /// </summary>
        public int RowCount // Shift number of rows to create trimmer rows on top of the floor
        { get; set; } = 1;

        /// <summary>
        /// Nested collection shown under a group parameter inside RuleParameters; recreated by
        /// CreateRuleParameters and read back by UpdateFrameEndOffsetRuleParameters.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended>
_frameEndOffsetParameters = new ObservableCollectionEx<RuleParameterExtended>();

        public BottomPlateFrameInfoSingle()
        {
            GroupName = "Bottom Plate";
            StudsType = StudType.BottomStud;
        }


        /// <summary>
        /// Shown inverted, as a "rotate by slope" option, so a stored false displays as true.
        /// </summary>
        public bool DoNotRotateBySlope { get; set; } = false;

        public BridgingCutType CutType { get; set; }

        /// <summary>
        /// Kept between 0 and Bottom_Plate_N by SynchronizeWithRowCount while editing.
        /// </summary>
        public int CountOfUncutPlatesThroughOpening { get; set; } = 0;

        public int BuildInPlaceRowCount { get; set; } = 0;


        /// <summary>
        /// Returns a freshly constructed BottomPlateFrameInfo with its own defaults; nothing from
        /// this class is used.
        /// </summary>
        public static BottomPlateFrameInfo GetConfig()
        {
            var fo = new BottomPlateFrameInfo();
            return fo;
        }

        /// <summary>
        /// Set by CreateRuleParameters and used for unit conversion of the length offsets.
        /// </summary>
        Document _doc;

        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        /// <summary>
        /// Not serialized; rebuilt by CreateRuleParameters.
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        /// <summary>
        /// Supplies the initial offset values and receives the edited ones in
        /// UpdateFrameEndOffsetRuleParameters.
        /// </summary>
        private SideOffsetBase _additionalOffset =
        new SideOffsetBase();

        public SideOffsetBase AdditionalOffset { get { return _additionalOffset; } set { _additionalOffset = value; } }

        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        public void CreateRuleParameters(Document doc, string lengthFormat, string groupIdent,
            BeamTypesCahce beamCache, TypesFilter typesFilter, bool extendEndsEnabled,ConfigurationType ct, bool bottomPad = false)
        {
            // The order of additions below fixes the order of the parameters in the list.
            _doc = doc;
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            _frameEndOffsetParameters = new ObservableCollectionEx<RuleParameterExtended>();
            string beamTypeRuleName = "";
            if (bottomPad)
            {
                // Renaming the group first gives every parameter built below the BottomPad prefix.
                // AddEmptyRule needs the new collection from the lines above.
                GroupName = "BottomPad";
                AddEmptyRule();
                beamTypeRuleName = Ac.Mui.Localization.GetString("globalCaptionBottomPadPlate");
            }
            else
            {
                // A plain bottom plate always uses a single row, whatever was stored.
                RowCount = 1;
            }

            // The shared stud-group parameters go in first, into the same collection.
            this.CreateRuleParametersBASE(_ruleParameters, doc, lengthFormat, groupIdent, beamCache, typesFilter, ct, beamTypeRuleName);

            if (GLOBAL_STATE.IsWoodTool())
            {
                try
                {
                    // If the depth-by-core rule is absent, r is null and the exception is
                    // swallowed.
                    var r = _ruleParameters.FirstOrDefault(x => x.Name == GroupName + "ruleDepthByCore");
                    r.IsVisible = true;

                }
                catch { }
            }

            var rotate90 = new RuleParameterExtended()
            {
                IsVisible =GLOBAL_SETTINGS.ROTATE90_TOP_BOTTOM_PLATE_VISIBLE,
                ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                Name = GroupName + "ruleRotate90",
                Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionRotate90"),
                ValueString = Convert.ToString(Rotate90)
            };
            rotate90.SetDataType(typeof(bool));
            _ruleParameters.Add(rotate90);

            

            var plate_N_Rule = new RuleParameterExtended()
            {
                Name = GroupName + "Bottom_Plate_N_Rule",
                Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionBottom_Plate_N"),
                ValueString = Convert.ToString(Bottom_Plate_N)
            };
            plate_N_Rule.SetDataType(typeof(int));
            _ruleParameters.Add(plate_N_Rule);

            // The extend-ends option of the cut-type rule is passed only when it is enabled and
            // this is not a bottom pad.
            _ruleParameters.Add(TopPlateFrameInfoSingle.CreateCutTypeRule(extendEndsEnabled && !bottomPad, groupIdent,CutType));

            var plate_RowCount_Rule = new RuleParameterExtended()
            {
                Name = GroupName + "bottomPlateRowCountRule",
                Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionTrimmerRowCount"),
                ValueString = Convert.ToString(RowCount),
                ToolTipDescription = "maximum5;minimum1"
            };
            // Only the bottom pad lets the user set rows.
            plate_RowCount_Rule.IsVisible = bottomPad;
            plate_RowCount_Rule.SetDataType(typeof(int));
            _ruleParameters.Add(plate_RowCount_Rule);

            var countOfUncutPlatesThroughOpening = new RuleParameterExtended()
            {
                Name = GroupName + "CountOfUncutPlatesThroughOpeningRule",
                Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionCountOfUncutPlatesThroughOpeningRule"),
                ValueString = Convert.ToString(CountOfUncutPlatesThroughOpening),
                ToolTipDescription = string.Format("maximum{0};minimum0",Bottom_Plate_N)
            };            
            countOfUncutPlatesThroughOpening.SetDataType(typeof(int));
            _ruleParameters.Add(countOfUncutPlatesThroughOpening);


            var ruleBottomPlateBuildPlaceTrimmerRowNumber = RuleParameterExtended.CreateIntParameter(GroupName+"BuildInPlaceRowNumber", groupIdent+Ac.Mui.Localization.GetString("globalCaptionBuildInPlaceRowNumber"), BuildInPlaceRowCount, true, null);
            // Visible only for the bottom pad, like the row count that caps it.
            ruleBottomPlateBuildPlaceTrimmerRowNumber.IsVisible = bottomPad;
            ruleBottomPlateBuildPlaceTrimmerRowNumber.ObjectDisplayName = "IntegerDataTemplateGreen";
            _ruleParameters.Add(ruleBottomPlateBuildPlaceTrimmerRowNumber);

            // Hidden, but kept in the list so UpdateFromRuleParameters can still read it.
            var ruleCutBottom = new RuleParameterExtended()
            {
                IsVisible = false,
                Group=GroupName,
                Name = GroupName + "ruleCutBottom",
                Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionCutBottom"),
                ValueString = Convert.ToString(CutBottomPlate)
            };
            

            ruleCutBottom.SetDataType(typeof(bool));
            _ruleParameters.Add(ruleCutBottom);


            var doNotRotateBySlope = new RuleParameterExtended()
            {
                IsVisible = !bottomPad && !GLOBAL_STATE.IsSteelTool(),
                Group = GroupName,
                Name = GroupName + "ruleDoNotRotateBySlope",
                Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionRotateBySlope"),
                ValueString = Convert.ToString(!DoNotRotateBySlope)
            };
            doNotRotateBySlope.SetDataType(typeof(bool));
            _ruleParameters.Add(doNotRotateBySlope);

            // Only a plain bottom plate gets the frame-end offset group.
            if (!bottomPad)
                CreateFrameEndOffsetRuleParameters();
            _ruleParameters.Add(CreateExtendEndsParameter(GroupName, groupIdent, false));
            DefaultFrameInfoWPF.RetriggerRuleParameter(_ruleParameters.FindParameter(GroupName + "ruleBeamType"));
            // Run the handler once by hand so BuildInPlaceRowNumber gets its read-only state and
            // upper bound from the starting RowCount. PropertyChangedHandler is also called here,
            // with null event arguments.
            PropertyChangedMy(plate_RowCount_Rule, null);
        }


        /// <summary>
        /// Two pairs of parameters are linked here: the plate count limits the uncut-plates count
        /// and locks ruleCutBottom at 0, and the row count limits and locks BuildInPlaceRowNumber.
        /// Each block swallows its own exceptions, so a failure in one does not stop the other or
        /// the forwarding that follows.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            var rp = sender as RuleParameterExtended;
            if (rp != null)
            {
                try
                {
                    if (rp.Name == GroupName + "Bottom_Plate_N_Rule")
                    {
                        var n = GetBottomPlateN();
                        _ruleParameters.SetReadOnlyForParameter(GroupName + "ruleCutBottom", n == 0);
                        // Example: the plate count drops from 3 to 1 while the uncut count is 2;
                        // the uncut value becomes "1" and its tooltip "maximum1;minimum0".
                        SynchronizeWithRowCount(GetCountOfUnsplitPlatesRp(),n);
                    }
                }
                catch { }

                try
                {
                    if (rp.Name == GroupName + "bottomPlateRowCountRule")
                    {
                        // An unreadable value counts as 1; 0 locks the build-in-place row number.
                        var count = rp.GetValueInteger(1);
                        _ruleParameters.SetReadOnlyForParameter(GroupName + "BuildInPlaceRowNumber", count==0);
                        SynchronizeWithRowCount(_ruleParameters.FindParameter(GroupName + "BuildInPlaceRowNumber"), count);
                    }
                }
                catch { }

                PropertyChangedMy(rp, _doc, this.RuleParameters);

            }

            // Forwarded for every sender, including ones that are not rule parameters.
            if (PropertyChangedHandler != null)
                PropertyChangedHandler(sender,e);
        }

        /// <summary>
        /// Lowers rp's value to count only when it is higher and never raises it, then rewrites its
        /// tooltip bounds to 0 to count. A null rp is ignored. When the value can't be read,
        /// CountOfUncutPlatesThroughOpening is used as its value for both callers.
        /// </summary>
        private void SynchronizeWithRowCount(RuleParameterExtended rp,int count)
        {
            if(rp != null)
            {
                if (rp.GetValueInteger(this.CountOfUncutPlatesThroughOpening) > count)
                {
                    rp.ValueString = count.ToString();
                }

                rp.ToolTipDescription = string.Format("maximum{0};minimum0", count);
            }
        }

        protected void AddEmptyRule()
        {
            var emptyRule = GetEmptyRule(this.GroupName);

            _ruleParameters.Add(emptyRule);
        }

        /// <summary>
        /// Builds a spacer row: a label type with no caption and a value of two spaces.
        /// </summary>
        public static RuleParameterExtended GetEmptyRule(string groupName)
        {
            var emptyRule = new RuleParameterExtended();
            emptyRule.Name = groupName + "ruleEmpty";
            emptyRule.Caption = "";
            emptyRule.SetDataType(typeof(System.Windows.Controls.Label));
            emptyRule.ValueString = "  ";
            return emptyRule;
        }

        /// <summary>
        /// Adds a hidden group parameter to RuleParameters whose value is
        /// _frameEndOffsetParameters, then fills that collection with the first offset, the
        /// connection-angle flag, the second offset and the bisection flag. The last three are
        /// hidden unless the argument or OPEN_ALL_TREE is set. An exception ends the method
        /// silently and the later children are not added.
        /// </summary>
        public void CreateFrameEndOffsetRuleParameters(bool recalculateByConnectionAngleIsVisible = false)
        {
            try
            {
                var fromside = new RuleParameterExtended();
                fromside.IsVisible = false;
                fromside.ToolTipDescription = "Black";

                // This name has no GroupName prefix, unlike its children.
                fromside.Name = ("frameEndOffsetParametersGroup");
                fromside.Caption = (Ac.Mui.Localization.GetString("globalCaptionFrameExtensionParametersTopBottom"));

                fromside.ValueObject = _frameEndOffsetParameters;


                RuleParameters.Add(fromside);

                var rpFrameHostEndOffset = new RuleParameterExtended(_doc, GroupName + "rpFrameHostEndOffset", Ac.Mui.Localization.GetString("globalCaptonOffset"),
                    UnitType.UT_Length, _additionalOffset.OffsetFirst, string.Empty, true, false, GroupName);
                // Both length offsets are checked as doubles.
                rpFrameHostEndOffset.ValidationCallback = Validator.ValidateDouble;
                _frameEndOffsetParameters.Add(rpFrameHostEndOffset);

                var rpFrameHostEndOffsetByConnectionAngle = new RuleParameterExtended()
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByConnectionSlope"),
                    ValueString = Convert.ToString(_additionalOffset.RecalculateOffsetByConnectionAngle)
                };
                rpFrameHostEndOffsetByConnectionAngle.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(rpFrameHostEndOffsetByConnectionAngle);

                var rpFrameHostEndOffsetSecond = new RuleParameterExtended(_doc, GroupName + "rpFrameHostEndOffsetSecond", Ac.Mui.Localization.GetString("globalCaptonOffset"),
                    UnitType.UT_Length, _additionalOffset.OffsetSecond, string.Empty, true, false, GroupName);
                rpFrameHostEndOffsetSecond.IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE;

                rpFrameHostEndOffsetSecond.ValidationCallback = Validator.ValidateDouble;

                _frameEndOffsetParameters.Add(rpFrameHostEndOffsetSecond);




                var rpFrameHostEndOffsetByBisectingAngle = new RuleParameterExtended()
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByBisectionSlope"),
                    ValueString = Convert.ToString(_additionalOffset.RecalculateOffsetByBisectionAngle)
                };
                rpFrameHostEndOffsetByBisectingAngle.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(rpFrameHostEndOffsetByBisectingAngle);

            }
            catch { }
        }


        /// <summary>
        /// Updates Rule parameters from Observable Collection.
        /// </summary>
        /// <param name="doc"></param>
        public new void UpdateFromRuleParameters(Document doc)
        {
            // The base reads the shared parameters first. Each field below passes its current
            // value as the fallback, so an unreadable value leaves that field as it was.
            base.UpdateFromRuleParametersBASE(_ruleParameters, doc, false);

            // Plate N
            try
            {
                this.Bottom_Plate_N = GetBottomPlateN();
            }
            catch { }

            try
            {
                this.CountOfUncutPlatesThroughOpening = GetCountOfUnsplitPlatesRp().GetValueInteger(this.CountOfUncutPlatesThroughOpening);
            }
            catch { }

            this.BuildInPlaceRowCount = _ruleParameters.UpdateInt(GroupName + "BuildInPlaceRowNumber", this.BuildInPlaceRowCount);
            this.RowCount = _ruleParameters.UpdateInt(GroupName + "bottomPlateRowCountRule", this.RowCount);
            this.CutBottomPlate = _ruleParameters.UpdateBoolean(GroupName + "ruleCutBottom", this.CutBottomPlate);
            // Negated back, because the parameter shows the opposite of the stored flag.
            this.DoNotRotateBySlope = !_ruleParameters.UpdateBoolean(GroupName + "ruleDoNotRotateBySlope", this.DoNotRotateBySlope);
            Rotate90 = _ruleParameters.UpdateBoolean(GroupName + "ruleRotate90", Rotate90);
            this.ExtendEnds = _ruleParameters.UpdateBoolean(GroupName + "rpExtendEnds", ExtendEnds);
            this.CutType = _ruleParameters.UpdateEnum("ruleCutType", CutType);

            // The offsets are read last, from the nested collection rather than from
            // _ruleParameters.
            UpdateFrameEndOffsetRuleParameters();
        }

        /// <summary>
        /// Looks up the uncut-plates rule by its prefixed name; callers pass the result on without
        /// checking for null.
        /// </summary>
        private RuleParameterExtended GetCountOfUnsplitPlatesRp()
        {
            return _ruleParameters.FindParameter(GroupName + "CountOfUncutPlatesThroughOpeningRule");
        }

        private int GetBottomPlateN()
        {
            // Uses the stored Bottom_Plate_N when the value can't be read.
            return _ruleParameters.FindParameter(GroupName + "Bottom_Plate_N_Rule").GetValueInteger(this.Bottom_Plate_N);
        }

        /// <summary>
        /// Each of the four values is read in its own try, so a missing one does not block the
        /// rest. First throws when a name is absent, as for the bottom pad, which never builds
        /// these, and then the existing value is kept. Lengths are converted with _doc.
        /// </summary>
        public void UpdateFrameEndOffsetRuleParameters()
        {
            try
            {
                _additionalOffset.OffsetFirst = _frameEndOffsetParameters.First(x => x.Name == GroupName + "rpFrameHostEndOffset").
                GetValueDoubleFromDoubleOfFractional(_doc, UnitType.UT_Length, _additionalOffset.OffsetFirst);

            }
            catch { }
            try
            {
                _additionalOffset.OffsetSecond = _frameEndOffsetParameters.First(x => x.Name == GroupName + "rpFrameHostEndOffsetSecond").
                GetValueDoubleFromDoubleOfFractional(_doc, UnitType.UT_Length, _additionalOffset.OffsetSecond);

            }
            catch { }

            try
            {
                _additionalOffset.RecalculateOffsetByConnectionAngle = _frameEndOffsetParameters.First(x => x.Name
                == GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle").GetValueBoolean();
            }
            catch { }

            try
            {
                _additionalOffset.RecalculateOffsetByBisectionAngle = _frameEndOffsetParameters.First(x => x.Name
                == GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle").GetValueBoolean();
            }
            catch { }

        }

        /// <summary>
        /// Acts only when CutBottomPlate is false: it sets the flag to true and, if no uncut count
        /// was set, uses 1 when there are plates. Example: false, uncut 0, 2 plates gives true and
        /// 1 uncut plate; a nonzero uncut count is left as it is.
        /// </summary>
        public void MigrateCutBottomPlateSettings()
        {
            if (!CutBottomPlate)
            {
                CutBottomPlate = true;
                if (CountOfUncutPlatesThroughOpening == 0)
                {
                    if (Bottom_Plate_N > 0)
                    {
                        CountOfUncutPlatesThroughOpening = 1;
                    }
                    else
                    {
                        CountOfUncutPlatesThroughOpening = 0;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Starts with no plates and no uncut plates. GroupName stays "Bottom Plate" until
    /// CreateRuleParameters is called with bottomPad set.
    /// </summary>
    public class DefaultBottomPlatePad : BottomPlateFrameInfoSingle
    {
        public DefaultBottomPlatePad()
        {
            this.Bottom_Plate_N = 0;
            this.CountOfUncutPlatesThroughOpening = 0;
        }
    }
}

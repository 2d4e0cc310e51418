#region Namespaces

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using MideLia.CollectionExtensions;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.Extentions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Beams;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Walls;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Obsolete;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.FramingJoins;
using MideLia.Revit.FramingExtensions4D.FramingJoins.Configuration;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.WPFStyles.EventsHandlers;
using MideLia.Revit.WPFStyles.EventsHandlers.WeakAction;

#endregion

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// View Model used in Forms bindings for rotatable joins.
    /// </summary>
    public class RotatableConnectionBaseVM : ComponentWithTypeVM
    {
        #region MyRegion

        /// <summary>
        /// Configuration that every Create method reads its initial values from and every Update
        /// method writes back into. It is only assigned in Init, so Init must run before any Create
        /// or Update call, or the first access fails.
        /// </summary>
        private RotatableConnectionBase _connectionConfig;
        /// <summary>
        /// Structural material passed to FillBeamTypes when the custom-join type list is built.
        /// </summary>
        private StructuralMaterialType _mt;
        /// <summary>
        /// When true, the custom-join setup always prepends the current definition as a "-- Select
        /// --" entry, even if that definition has no items.
        /// </summary>
        private bool _isInstanceConfiguration;
        /// <summary>
        /// End join type used to build the CustomJoinTypeIdentity of the custom connection and to
        /// decide, through IsFreeLJoin, whether the core-thickness option is shown.
        /// </summary>
        private WallJoinType _endJoinType;
        /// <summary>
        /// Configuration type saved by Init. Only CreateFrameEndOffsetRuleParameters reads this
        /// field; the other methods read ct.
        /// </summary>
        private ConfigurationType _ct;
        /// <summary>
        /// Fixed at construction and passed with _endJoinType into every CustomJoinTypeIdentity
        /// this class creates.
        /// </summary>
        private readonly bool _extendEndsEnabled;

        #endregion

        /// <summary>
        /// Collection used for create and update parameters vis stud split part.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _splitParameters = new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// Collection used for create and update parameters vis bridging part.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _bridgingParameters = new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// Collection used for create and update parameters vis frame end offset part.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _frameEndOffsetParameters = new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// Collection used for create and update parameters vis STud end part
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _sideStudOffsetParameters = new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// The types filter goes to the base class. The extend-ends flag is kept for building
        /// custom-join identities later.
        /// </summary>
        public RotatableConnectionBaseVM(TypesFilter typesFilter, bool extendEndsEnabled) : base(typesFilter)
        {
            // Readonly, so the custom-join identity flag cannot change after construction.
            _extendEndsEnabled = extendEndsEnabled;
        }


        /// <summary>
        /// Populate <see cref="RotatableConnectionBaseVM"/> with members.
        /// </summary>
        public void Init(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, RotatableConnectionBase connectionConfig, StructuralMaterialType mt, WallJoinType endJoinType, bool isInstanceConfiguration = false)
        {
            // These fields are set before the base Init call and _connectionConfig after it. Any
            // Create method must therefore come after this whole method has returned.
            _ct = ct;
            _endJoinType = endJoinType;
            _isInstanceConfiguration = isInstanceConfiguration;
            _mt = mt;
            // Base initialisation with the document, beam cache and configuration type. The
            // remaining arguments are kept only in this class's fields.
            Init(doc, beamCache, ct);
            // From here on the Create and Update methods can read and write the configuration.
            _connectionConfig = connectionConfig;

            // The symbolic preview is switched off for every rotatable connection editor.
            RuleParameters.IsSymbolicPreviewVisible = false;
        }

        /// <summary>
        /// Create linkToWall parameters.
        /// </summary>
        public void CreateLinkToWallRuleParameters(bool isVJoin = false, bool isTJoin = false)
        {
            // A single try covers the whole body. If any step throws, every later step is skipped,
            // including the split, bridging and custom-join parameters created at the end.
            try
            {
                // Ensures the side stud group entry and its change handler exist before the three
                // link-to-wall parameters are added to that collection.
                CreateSideStudOffsetAndBuildInPlaceGroup();

                // The "linkToWall" prefix keeps these names apart from the split group's
                // parameters, which use the same suffixes under a "Split" prefix. This is why
                // PropertyChangedMy's mutual-exclusion check never fires for the split versions.
                string groupName = this.GroupName + "linkToWall";
                // True when the host is a wall frame, the configuration is not WoodLog and the
                // current join selector is not custom, or when the open-all-tree setting is on.
                // Despite the variable name, a true value here means the link controls may be
                // shown.
                var isCustomJoin = IsLinkToWallVisible();

                // Shown only when the test above passes, the host is a wall and the join is a V
                // join. Build-in-place and the element count below drop the wall condition.
                RuleParameterExtended linkToWall = new RuleParameterExtended()
                {
                    IsVisible = isCustomJoin && GLOBAL_STATE.IsWall() && isVJoin,
                    Group = groupName,
                    Name = groupName + "ruleLinkToWall",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionLinkToWall"),
                    ValueString = Convert.ToString(_connectionConfig.LinkToWall),
                };
                // Typed as boolean so UpdateLinkToWallRuleParameters can read it with
                // GetValueBoolean. The value string comes from Convert.ToString of the bool, such
                // as "True".
                linkToWall.SetDataType(typeof(bool));

                _sideStudOffsetParameters.Add(linkToWall);

                RuleParameterExtended buildInPlace = new RuleParameterExtended()
                {
                    IsVisible = isCustomJoin && isVJoin,
                    Group = groupName,
                    Name = groupName + "ruleBuildInPlace",
                    Caption = Ac.Mui.Localization.GetString("labelBuildInPlace"),
                    ValueString = Convert.ToString(_connectionConfig.BuildInPlace),
                };
                buildInPlace.SetDataType(typeof(bool));

                _sideStudOffsetParameters.Add(buildInPlace);

                // Element count for link or build. It follows the same visibility as
                // build-in-place and is read back as an integer.
                RuleParameterExtended numberOfElementsLinkOrBuild = new RuleParameterExtended()
                {
                    IsVisible = isCustomJoin && isVJoin,
                    Name = groupName + "ruleNumberOfElementsLinkOrBuild",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionTop_Plate_N"),
                    ValueString = Convert.ToString(_connectionConfig.NumberOfElementsInLinkOrBuild),
                };
                numberOfElementsLinkOrBuild.SetDataType(typeof(int));

                _sideStudOffsetParameters.Add(numberOfElementsLinkOrBuild);

                // Split, bridging and custom-join parameters are created only through this method.
                // Callers that never create link-to-wall parameters get none of them.
                CreateSplitParameters(this.ct, isVJoin, isTJoin);
                CreateFrameEndNoggingSettingsParameters(isTJoin);
                CreateCustomJoinRuleParameters();


            }
            catch
            {
            }

        }

        /// <summary>
        /// Reads the join selector from _ruleParameters through the collection overload of
        /// IsCustomJoin. The selector parameter must already exist when this is called; otherwise
        /// that check returns false.
        /// </summary>
        private bool IsLinkToWallVisible()
        {
            // The open-all-tree setting forces this true. Otherwise it is true only for wall hosts
            // that are not WoodLog and whose current joint selector is not custom.
            return (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame && ct != ConfigurationType.WoodLog && !IsCustomJoin(_ruleParameters)) || GLOBAL_SETTINGS.OPEN_ALL_TREE;
        }

        /// <summary>
        /// Set thats visibility
        /// </summary>
        /// <param name="isCustomJoin"></param>
        private void SetLinkToWallVisibility(bool isCustomJoin, bool isVJoin = false)
        {
            // Called from PropertyChangedMy when a join selector changes. Example: a V join
            // selector moved to a non-custom value on a wall host shows all three parameters. Any
            // other selector hides all three, because isVJoin is false.
            try
            {
                string groupName = this.GroupName + "linkToWall";

                // Uses the same visibility conditions as at creation, but with the custom flag
                // read from the changed selector rather than from IsLinkToWallVisible.
                _sideStudOffsetParameters.SetVisibilityForParameter(groupName + "ruleLinkToWall", !isCustomJoin  && GLOBAL_STATE.IsWall() && isVJoin);
                _sideStudOffsetParameters.SetVisibilityForParameter(groupName + "ruleBuildInPlace", !isCustomJoin && isVJoin);
                _sideStudOffsetParameters.SetVisibilityForParameter(groupName + "ruleNumberOfElementsLinkOrBuild", !isCustomJoin && isVJoin);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Create split at stud parameters.
        /// </summary>
        private void CreateSplitParameters(ConfigurationType ct, bool isVJoin, bool isTJoin)
        {
            // Prefix for the split parameters. Only the split type parameter uses a fixed name,
            // "ruleSplitType", without this prefix.
            var splitGroupName = this.GroupName + "Split";

            // The split group is shown when frame end splits are enabled for this configuration
            // type and document, or when the open-all-tree setting forces everything open.
            bool isVisible =
                GLOBAL_SETTINGS.IsFrameEndSplitsEnabled(ct, this.doc) || GLOBAL_SETTINGS.OPEN_ALL_TREE;

            // Group entry: the list shows _splitParameters through its ValueObject.
            RuleParameterExtended parametersGroup = new RuleParameterExtended
            {
                IsVisible = isVisible,
                ToolTipDescription = "Black",
                Name = "splitParametersGroup",
                Caption = FramingLocalizationUtils.GetString("globalCaptionPlateSplitParameters"),
                ValueObject = this._splitParameters
            };

            // The group entry goes into the top-level list before its children are added, so the
            // collection is already bound when it fills.
            this.RuleParameters.Add(parametersGroup);

            // With weak events on, the handler is wrapped by MakeWeakSpecial, which is given a
            // lambda that removes the handler from the collection's PropertyChanged. Otherwise
            // PropertyChangedMy is attached directly.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                this._splitParameters.SetPropertyChangedEventHandler(
                    EventHandlerUtils.MakeWeakSpecial(this.PropertyChangedMy,
                        h => this._splitParameters.PropertyChanged -= h));
            }
            else
            {
                this._splitParameters.SetPropertyChangedEventHandler(this.PropertyChangedMy);
            }



            // Length parameter in document units, created from the stored lengthen distance.
            // UpdateSplitParameters reads it back through the same unit type.
            RuleParameterExtended lengthenParameter = new RuleParameterExtended(this.doc,
                splitGroupName + "rpLengthenTopBottomPlate",
                FramingLocalizationUtils.GetString("globalCaptionLengthenTopBottomPlate"), UnitType.UT_Length,
                this._connectionConfig.FrameJoinSpitInfo.LengthenDistance, "", true, false, this.GroupName);

            // Validated with ValidateDouble, unlike the side stud offsets, which use
            // ValidateDoubleValuePossitive.
            lengthenParameter.ValidationCallback = Validator.ValidateDouble;

            this._splitParameters.Add(lengthenParameter);

            // The split type is a string choice. Its keys are SplitMode names, so
            // GetCurrentSplitType can turn the selection back into the enum with Enum.Parse.
            RuleParameterExtended splitType = new RuleParameterExtended();
            splitType.Name = "ruleSplitType";
            splitType.Caption = FramingLocalizationUtils.GetString("globalCaptionSplitType");

            //Add possible values to the rule.
            foreach (var val in Enum.GetValues(typeof(SplitMode)))
            {
                // Each key is the enum member name and each shown value is its description.
                // Example: SplitMode.Shorten is stored as "Shorten" and displayed with its
                // description text.
                splitType.AddKeyValue(Enum.GetName(typeof(SplitMode), val), ((SplitMode)val).GetDescription());
            }


            // The selection starts at the stored split type's name. It is never given a group
            // prefix, and both PropertyChangedMy and GetCurrentSplitType rely on the bare name.
            splitType.ValueString = Enum.GetName(typeof(SplitMode), this._connectionConfig.FrameJoinSpitInfo.SplitType);
            splitType.SetDataType(typeof(string));
            // Hidden for T joins, but not tied to isVisible like the parameters below.
            splitType.IsVisible = !(isTJoin);
            this._splitParameters.Add(splitType);

            // Integer position whose caption depends on the split type; PropertyChangedMy changes
            // the caption when the type changes. A value of 0 disables the link and build controls
            // below.
            var splitAtStud = new RuleParameterExtended
            {
                IsVisible = (isVisible && !isTJoin),
                Name = splitGroupName + "splitAtStudPossition",
                Caption = GetSplitAtStudCaption(this._connectionConfig.FrameJoinSpitInfo.SplitType),
                ValueString = Convert.ToString(this._connectionConfig.FrameJoinSpitInfo.SplitAtStudPossition),
                ToolTipDescription = "-NumberedCombobox-"
            };

            // Typed as int so that GetValueInteger in PropertyChangedMy and in
            // UpdateSplitParameters can read it.
            splitAtStud.SetDataType(typeof(int));


            // Split-level build in place, a separate setting from the side stud group's build in
            // place. It is stored in FrameJoinSpitInfo rather than on the connection itself.
            var buildInPlace = new RuleParameterExtended
            {
                IsVisible = isVisible && !isTJoin,
                Group = splitGroupName,
                Name = splitGroupName + "ruleBuildInPlace",
                Caption = Ac.Mui.Localization.GetString("labelBuildInPlace"),
                ValueString = Convert.ToString(this._connectionConfig.FrameJoinSpitInfo.BuildInPlace),
            };
            buildInPlace.SetDataType(typeof(bool));

            // Split-level link to wall, shown only on wall hosts and stored in
            // FrameJoinSpitInfo.ConnectToLinkedWall.
            var linkToWall = new RuleParameterExtended
            {
                IsVisible = isVisible && !isTJoin && GLOBAL_STATE.IsWall(),
                Group = splitGroupName,
                Name = splitGroupName + "ruleLinkToWall",
                Caption = Ac.Mui.Localization.GetString("globalCaptionLinkToWall"),
                ValueString = Convert.ToString(this._connectionConfig.FrameJoinSpitInfo.ConnectToLinkedWall),
            };
            linkToWall.SetDataType(typeof(bool));

            // The order of these Add calls fixes the order of the items in _splitParameters after
            // the split type.
            this._splitParameters.Add(splitAtStud);
            this._splitParameters.Add(buildInPlace);
            this._splitParameters.Add(linkToWall);

            // Read-only flag, shown only for V joins. UpdateSplitParameters still copies its value
            // back into the configuration.
            var cutEndByConnectionAngle = new RuleParameterExtended
            {
                IsVisible = (isVisible && isVJoin),
                ReadOnly = true,
                Group = splitGroupName,
                Name = splitGroupName + "ruleCutEndByConnectionAngleV",
                Caption = Ac.Mui.Localization.GetString("globalCaptionCutEndByConnectionAngle"),
                ValueString = Convert.ToString(this._connectionConfig.FrameJoinSpitInfo.CutEndByConnectionAngle),
            };
            cutEndByConnectionAngle.SetDataType(typeof(bool));

            this._splitParameters.Add(cutEndByConnectionAngle);

            // Runs the change handler once by hand so the link and build parameters start enabled
            // or read-only to match the initial position and split type.
            this.PropertyChangedMy(splitAtStud, null);
            // Also runs the split type branch, which sets the caption of the split-at-stud
            // parameter and evaluates that parameter again.
            this.PropertyChangedMy(splitType, null);
        }

        /// <summary>
        /// Create frame end nogging settings parameters.
        /// </summary>
        private void CreateFrameEndNoggingSettingsParameters(bool isTJoin)
        {

            // Bridging group entry, hidden for T joins. Unlike the split group it does not depend
            // on the frame-end-splits setting.
            RuleParameterExtended parametersGroup = new RuleParameterExtended
            {
                ToolTipDescription = "Black",
                Name = "frameEndNoggingSettingsParametersGroup",
                Caption = FramingLocalizationUtils.GetString("globalCaptionBridgingParameters"),
                ValueObject = this._bridgingParameters,
                IsVisible = !isTJoin
            };

            // As with the split group, the entry is added before its single child.
            this.RuleParameters.Add(parametersGroup);


            // Same weak or direct handler choice as the split collection, so edits to the bridging
            // option also reach PropertyChangedMy.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                this._bridgingParameters.SetPropertyChangedEventHandler(
                    EventHandlerUtils.MakeWeakSpecial(this.PropertyChangedMy,
                        h => this._bridgingParameters.PropertyChanged -= h));
            }
            else
            {
                this._bridgingParameters.SetPropertyChangedEventHandler(this.PropertyChangedMy);
            }

            // This name has no GroupName prefix. UpdateFrameEndNoggingSettingsParameters looks it
            // up under the same bare name.
            _bridgingParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleConnectNoggingToExternalFrameEndStud", Ac.Mui.Localization.GetString("globalCaptionConnectNogingToExternalWallEndStud"),
                _connectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud, true));
        }

        /// <summary>
        /// Update rule parameters from splits
        /// </summary>
        public void UpdateSplitParameters()
        {
            try
            {
                // Rebuilds the prefix used at creation. If GroupName has changed since then, every
                // lookup below fails.
                var splitGroupName = this.GroupName + "Split";

                // First throws when a name is missing. The catch then ends the method, so every
                // later field, including SplitType, keeps its old value.
                this._connectionConfig.FrameJoinSpitInfo.ConnectToLinkedWall = this._splitParameters.First(x => x.Name == splitGroupName + "ruleLinkToWall").GetValueBoolean();

                this._connectionConfig.FrameJoinSpitInfo.BuildInPlace = this._splitParameters.First(x => x.Name == splitGroupName + "ruleBuildInPlace")
                    .GetValueBoolean();


                // The current position is passed along with the lookup, as the stored side stud
                // offsets also are.
                this._connectionConfig.FrameJoinSpitInfo.SplitAtStudPossition = this._splitParameters.First(x => x.Name == splitGroupName + "splitAtStudPossition").GetValueInteger(this._connectionConfig.FrameJoinSpitInfo.SplitAtStudPossition);

                // Converts the entered length through the document's length units before storing
                // it.
                this._connectionConfig.FrameJoinSpitInfo.LengthenDistance = this._splitParameters.First(x => x.Name == splitGroupName + "rpLengthenTopBottomPlate")
                    .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, this._connectionConfig.FrameJoinSpitInfo.LengthenDistance);

                //Cut End By Connection Angle
                this._connectionConfig.FrameJoinSpitInfo.CutEndByConnectionAngle = this._splitParameters.First(x => x.Name == splitGroupName + "ruleCutEndByConnectionAngleV").GetValueBoolean();

                // Parsed last, so a malformed split type string leaves every setting above already
                // written.
                this._connectionConfig.FrameJoinSpitInfo.SplitType = this.GetCurrentSplitType();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Copies the single bridging option back. It is called from UpdateLinkToWallRuleParameters
        /// even when the link-to-wall part fails.
        /// </summary>
        public void UpdateFrameEndNoggingSettingsParameters()
        {

            try
            {
                // UpdateBoolean receives the bare parameter name and the current value, and its
                // result replaces the stored value.
                this._connectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud =
                    _bridgingParameters.UpdateBoolean("ruleConnectNoggingToExternalFrameEndStud", this._connectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud);
                    
            }
            catch
            {
            }

        }

        /// <summary>
        /// Read current split type.
        /// </summary>
        /// <returns></returns>
        private SplitMode GetCurrentSplitType()
        {
            // Looks up the bare name "ruleSplitType". Find yields null when it is absent, and
            // Enum.Parse throws on a name that is not a SplitMode member. In both cases the
            // caller's catch stops the caller.
            return (SplitMode)Enum.Parse(typeof(SplitMode), this._splitParameters.ToList().Find(x => x.Name == "ruleSplitType").GetValueString());
        }

        /// <summary>
        /// Update rule parameters from link to wall parameters.
        /// </summary>
        public void UpdateLinkToWallRuleParameters()
        {
            // The link-to-wall fields and the split update share this try. A missing link
            // parameter therefore also skips UpdateSplitParameters.
            try
            {

                // Same prefix that CreateLinkToWallRuleParameters used, so the lookups below match
                // those names.
                string linkToWalllGroupname = this.GroupName + "linkToWall";


                this._connectionConfig.LinkToWall = this._sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleLinkToWall")
                                        .GetValueBoolean();


                this._connectionConfig.BuildInPlace = this._sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleBuildInPlace")
                    .GetValueBoolean();


                // The element count is read as an integer, with the stored count passed alongside.
                this._connectionConfig.NumberOfElementsInLinkOrBuild = this._sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleNumberOfElementsLinkOrBuild")
                    .GetValueInteger(this._connectionConfig.NumberOfElementsInLinkOrBuild);

                // The split settings are copied as part of the link-to-wall update. Callers do not
                // need a separate UpdateSplitParameters call.
                this.UpdateSplitParameters();
            }

            catch
            {
            }

            // Runs outside the try, so the bridging and custom-join updates happen even when the
            // link-to-wall block fails.
            UpdateFrameEndNoggingSettingsParameters();
            UpdateCustomJoinParameters();
        }

        /// <summary>
        /// Create ruleParameters about side stud Offset.
        /// </summary>
        public void CreateSideStudOffsetRuleParameters(JoinTypeInfo jti, FrameEndType endType)
        {
            //Captions
            string sideToSideStudOffsetSecondCaption;
            // The captions are chosen from the end type first. The second caption comes back
            // through the out parameter.
            string sideStudOffsetCaption = GetSideStudOffsetCaption(endType, out sideToSideStudOffsetSecondCaption);


            CreateSideStudOffsetRuleParameters(sideStudOffsetCaption, jti, sideToSideStudOffsetSecondCaption);

        }

        /// <summary>
        /// The checks run in order and later matches overwrite earlier ones. Example: an end type
        /// that is both side-to-side and first-virtual-beam ends with the end extension captions.
        /// _2YSDDD0XSpecial then replaces only the first caption.
        /// </summary>
        private static string GetSideStudOffsetCaption(FrameEndType endType, out string sideToSideStudOffsetSecondCaption)
        {
            sideToSideStudOffsetSecondCaption = Ac.Mui.Localization.GetString("globalCaptionSideToSideStudOffsetSecond");
            string sideStudOffsetCaption = Ac.Mui.Localization.GetString("globalCaptionSideStudOffset");

            if (endType.IsSideToSideStudOffset())
            {
                sideStudOffsetCaption = Ac.Mui.Localization.GetString("globalCaptionSideToSideStudOffset");
            }

            if (endType.IsFirstVirtualBeam())
            {
                sideStudOffsetCaption = Ac.Mui.Localization.GetString("globalCaptionEndExtension");
                sideToSideStudOffsetSecondCaption = Ac.Mui.Localization.GetString("globalCaptionEndExtensionSecond");
            }

            if (endType == FrameEndType._2YSDDD0XSpecial)
            {

                sideStudOffsetCaption = Ac.Mui.Localization.GetString("globalCaptionEndExtensionSecond");
            }

            return sideStudOffsetCaption;
        }

        /// <summary>
        /// Create ruleParameters about side stud Offset.
        /// </summary>
        public void CreateSideStudOffsetRuleParameters(string sideStudOffsetCaption, JoinTypeInfo jti, string sideToSideStudOffsetSecondCaption = "")
        {

            // A blank second caption, including the default empty string, is replaced with the
            // standard second side-to-side caption.
            if (string.IsNullOrWhiteSpace(sideToSideStudOffsetSecondCaption))
            {
                sideToSideStudOffsetSecondCaption = Ac.Mui.Localization.GetString("globalCaptionSideToSideStudOffsetSecond");
            }

            // The group check makes this safe to call after CreateLinkToWallRuleParameters: the
            // group entry and its handler are added only once.
            CreateSideStudOffsetAndBuildInPlaceGroup();


            //Normal Model
            try
            {
                // Each parameter below has its own try, so one failed construction does not
                // prevent the others from being added. Visibility is applied only at the end.
                var sideStudOffsetParameter = new RuleParameterExtended(doc, GroupName + "ruleSideStudOffset",
                    sideStudOffsetCaption, UnitType.UT_Length,
                    this._connectionConfig.SideStudOffset, "", true, false, GroupName);

                // The first offset and both second offsets use ValidateDoubleValuePossitive, while
                // this group's first bisecting offset uses ValidateDouble.
                sideStudOffsetParameter.ValidationCallback = Validator.ValidateDoubleValuePossitive;

                this._sideStudOffsetParameters.Add(sideStudOffsetParameter);
            }
            catch
            {

            }

            //Recalculate Side Stud offset by connection angle.
            try
            {
                RuleParameterExtended recalculateSideStudOffsetByConnectionAngle = new RuleParameterExtended
                {
                    Group = this.GroupName,
                    Name = this.GroupName + "ruleRecalculateSideStudOffsetByConnectionAngle",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionRecalculateSideStudOffsetByConnectionAngle"),
                    ValueString = Convert.ToString(this._connectionConfig.RecalculateSideStudOffsetByConnectionAngle),
                };
                recalculateSideStudOffsetByConnectionAngle.SetDataType(typeof(bool));

                this._sideStudOffsetParameters.Add(recalculateSideStudOffsetByConnectionAngle);
            }
            catch
            {

            }

            //Bisecting
            try
            {
                // Bisecting variant of the first offset. It shares the first caption, so
                // SetSideStudOffsetRuleParametersVisibility recaptions both together.
                var sideStudOffsetBisectingParameter = new RuleParameterExtended(doc, GroupName + "rpSideStudOffsetBisecting",
                    sideStudOffsetCaption, UnitType.UT_Length,
                    this._connectionConfig.SideStudOffsetBisecting, "", true, false, GroupName);

                sideStudOffsetBisectingParameter.ValidationCallback = Validator.ValidateDouble;

                this._sideStudOffsetParameters.Add(sideStudOffsetBisectingParameter);
            }
            catch
            {

            }
            //Recalculate Side Stud offset by bisecting angle.
            try
            {
                RuleParameterExtended recalculateSideStudOffsetByBisectingAngle = new RuleParameterExtended
                {
                    Group = this.GroupName,
                    Name = this.GroupName + "ruleRecalculateSideStudOffsetByBisectingAngle",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionRecalculateSideStudOffsetByBisectingAngle"),
                    ValueString = Convert.ToString(this._connectionConfig.RecalculateeSideStudEndOffsetByBisectionAngle),
                };
                recalculateSideStudOffsetByBisectingAngle.SetDataType(typeof(bool));

                this._sideStudOffsetParameters.Add(recalculateSideStudOffsetByBisectingAngle);
            }
            catch
            {

            }


            //Main rule parameters, second part.

            try
            {
                // Second offset, using the second caption. Its visibility depends on
                // jti.IsDistanceSecond instead of IsDistance.
                var sideStudOffsetParameter = new RuleParameterExtended(doc, GroupName + "ruleSideStudOffsetSecond",
                    sideToSideStudOffsetSecondCaption, UnitType.UT_Length,
                    this._connectionConfig.SideStudOffsetSecond, "", true, false, GroupName);

                sideStudOffsetParameter.ValidationCallback = Validator.ValidateDoubleValuePossitive;

                this._sideStudOffsetParameters.Add(sideStudOffsetParameter);
            }
            catch
            {

            }

            //Recalculate Side Stud offset by connection angle.
            try
            {
                RuleParameterExtended recalculateSideStudOffsetByConnectionAngle = new RuleParameterExtended
                {
                    Group = this.GroupName,
                    Name = this.GroupName + "ruleRecalculateSideStudOffsetSecondByConnectionAngle",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionRecalculateSideStudOffsetByConnectionAngle"),
                    ValueString = Convert.ToString(this._connectionConfig.RecalculateSideStudOffsetSecondByConnectionAngle),
                };
                recalculateSideStudOffsetByConnectionAngle.SetDataType(typeof(bool));

                this._sideStudOffsetParameters.Add(recalculateSideStudOffsetByConnectionAngle);
            }
            catch
            {

            }

            //Bisecting
            try
            {
                // Second bisecting offset. Its name ends in "SecondBisecting", while the first
                // bisecting one starts with "rp"; the Update and visibility methods use these
                // exact names.
                var sideStudOffsetBisectingParameter = new RuleParameterExtended(doc, GroupName + "ruleSideStudOffsetSecondBisecting",
                    sideToSideStudOffsetSecondCaption, UnitType.UT_Length,
                    this._connectionConfig.SideStudOffsetSecondBisecting, "", true, false, GroupName);

                sideStudOffsetBisectingParameter.ValidationCallback = Validator.ValidateDoubleValuePossitive;

                this._sideStudOffsetParameters.Add(sideStudOffsetBisectingParameter);
            }
            catch
            {

            }

            //Recalculate Side Stud offset by bisecting angle.
            try
            {
                // The "...BisectingAngleSecond" suffix differs in order from
                // "...SecondByConnectionAngle". Both spellings must stay in sync with the lookups
                // in the other methods.
                RuleParameterExtended recalculateSideStudOffsetByBisectingAngle = new RuleParameterExtended
                {
                    Group = this.GroupName,
                    Name = this.GroupName + "ruleRecalculateSideStudOffsetByBisectingAngleSecond",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionRecalculateSideStudOffsetByBisectingAngle"),
                    ValueString = Convert.ToString(this._connectionConfig.RecalculateeSideStudEndOffsetSecondByBisectionAngle),
                };
                recalculateSideStudOffsetByBisectingAngle.SetDataType(typeof(bool));

                this._sideStudOffsetParameters.Add(recalculateSideStudOffsetByBisectingAngle);
            }
            catch
            {

            }

            // Applies the join type's visibility right away. The default end type keeps the
            // captions chosen above.
            SetSideStudOffsetRuleParametersVisibility(jti);
        }

        /// <summary>
        /// Create side stud group parameters collection and add to main ruleParamerers.
        /// </summary>
        private void CreateSideStudOffsetAndBuildInPlaceGroup()
        {
            // Both CreateLinkToWallRuleParameters and CreateSideStudOffsetRuleParameters call this
            // method. The check keeps them from adding a second group entry or attaching the
            // handler twice.
            if (!RuleParameters.Any(x => x.Name == "sideStudOffsetParametersGroup"))
            {
                RuleParameterExtended parametersGroup = new RuleParameterExtended
                {
                    ToolTipDescription = "Black",
                    Name = "sideStudOffsetParametersGroup",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionEndConnectionParameters"),
                    ValueObject = this._sideStudOffsetParameters
                };

                // The group entry binds _sideStudOffsetParameters into the top-level list.
                this.RuleParameters.Add(parametersGroup);

                // Link to wall and build in place live in this group, so their changes reach
                // PropertyChangedMy as the split group's do.
                if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                {
                    this._sideStudOffsetParameters.SetPropertyChangedEventHandler(
                        EventHandlerUtils.MakeWeakSpecial(this.PropertyChangedMy,
                            h => this._sideStudOffsetParameters.PropertyChanged -= h));
                }
                else
                {
                    this._sideStudOffsetParameters.SetPropertyChangedEventHandler(this.PropertyChangedMy);
                }
            }
        }
        
        /// <summary>
        /// Set side stud offset ruleParameters visibility.
        /// </summary>
        /// <param name="jti"></param>
        public void SetSideStudOffsetRuleParametersVisibility(JoinTypeInfo jti, FrameEndType currentFrameEndType = FrameEndType._0Y0X0Z)
        {
            //Normal Model

            try
            {
                // First offset shown for distance joins. Example: IsDistance true and IsVJoin
                // false shows only this parameter of the first four.
                this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffset").IsVisible = jti.IsDistance;
            }
            catch
            {

            }

            //Bisecting

            try
            {
                // Bisecting offset and both recalculation flags need a V join as well as
                // IsDistance.
                this._sideStudOffsetParameters.First(x => x.Name == GroupName + "rpSideStudOffsetBisecting").IsVisible = jti.IsDistance && jti.IsVJoin;
            }
            catch
            {

            }

            //Recalculate Side Stud offset by connection angle.
            try
            {
                this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByConnectionAngle").IsVisible = jti.IsDistance && jti.IsVJoin;
            }
            catch
            {

            }

            //Recalculate Side Stud offset by bisecting angle.
            try
            {
                this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngle").IsVisible = jti.IsDistance && jti.IsVJoin;
            }
            catch
            {

            }

            //Main Rule Parameters Second 
            try
            {
                // The second set repeats the same pattern using IsDistanceSecond.
                this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecond").IsVisible = jti.IsDistanceSecond;
            }
            catch
            {

            }

            //Bisecting Second

            try
            {
                this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecondBisecting").IsVisible = jti.IsDistanceSecond && jti.IsVJoin;
            }
            catch
            {

            }

            //Recalculate Side Stud offset by connection angle.
            try
            {
                this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetSecondByConnectionAngle").IsVisible = jti.IsDistanceSecond && jti.IsVJoin;
            }
            catch
            {

            }

            //Recalculate Side Stud offset by bisecting angle.
            try
            {
                this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngleSecond").IsVisible = jti.IsDistanceSecond && jti.IsVJoin;
            }
            catch
            {

            }

            // _0Y0X0Z is the default and means "keep the current captions". Any other end type
            // recaptions all four offsets through GetSideStudOffsetCaption.
            if (currentFrameEndType != FrameEndType._0Y0X0Z)
            {
                try
                {
                    string sideToSideStudOffsetSecondCaption;
                    var sideStudOffsetCaption = GetSideStudOffsetCaption(currentFrameEndType, out sideToSideStudOffsetSecondCaption);


                    // The first offset and its bisecting variant share one caption, and the two
                    // second offsets share the other.
                    this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffset").Caption = sideStudOffsetCaption;
                    this._sideStudOffsetParameters.First(x => x.Name == GroupName + "rpSideStudOffsetBisecting").Caption = sideStudOffsetCaption;

                    this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecond").Caption = sideToSideStudOffsetSecondCaption;
                    this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecondBisecting").Caption = sideToSideStudOffsetSecondCaption;
                }
                catch
                {
                }
            }

            //Set side stud group visibility.
            try
            {
                // The group entry is visible exactly when at least one child is visible. Unlike
                // the check in PropertyChangedMy, the open-all-tree setting is not considered
                // here.
                bool isVisible = this._sideStudOffsetParameters.Any(x => x.IsVisible);
                _ruleParameters.SetVisibilityForParameter("sideStudOffsetParametersGroup", isVisible);
            }
            catch
            {

            }
        }


        /// <summary>
        /// Update ruleParameters about side stud Offset.
        /// </summary>
        public void UpdateSideStudOffsetRuleParameters()
        {
            //Normal model
            try
            {
                // Each field has its own try, so a missing parameter keeps only that field's old
                // value.
                this._connectionConfig.SideStudOffset = 
                    this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length,
                    this._connectionConfig.SideStudOffset);
            }
            catch
            {
            }
            //Bisecting
            try
            {
                this._connectionConfig.SideStudOffsetBisecting =
                    this._sideStudOffsetParameters.First(x => x.Name == GroupName + "rpSideStudOffsetBisecting").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length,
                        this._connectionConfig.SideStudOffsetBisecting);
            }
            catch
            {
            }
            try
            {
                this._connectionConfig.RecalculateSideStudOffsetByConnectionAngle =
                    this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByConnectionAngle").GetValueBoolean();
            }
            catch
            {
            }
            try
            {
                this._connectionConfig.RecalculateeSideStudEndOffsetByBisectionAngle =
                    this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngle").GetValueBoolean();
            }
            catch
            {
            }

            //Second rule parameters

            try
            {
                // Second offset, read through the document's length units in the same way as the
                // first.
                this._connectionConfig.SideStudOffsetSecond = 
                    this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecond").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length,
                    this._connectionConfig.SideStudOffsetSecond);
            }
            catch
            {
            }
            try
            {
                this._connectionConfig.RecalculateSideStudOffsetSecondByConnectionAngle =
                    this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetSecondByConnectionAngle").GetValueBoolean();
            }
            catch
            {
            }
            //Bisecting
            try
            {
                this._connectionConfig.SideStudOffsetSecondBisecting =
                    this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleSideStudOffsetSecondBisecting").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length,
                        this._connectionConfig.SideStudOffsetSecondBisecting);
            }
            catch
            {
            }
            try
            {
                this._connectionConfig.RecalculateeSideStudEndOffsetSecondByBisectionAngle =
                    this._sideStudOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngleSecond").GetValueBoolean();
            }
            catch
            {
            }
        }

        //Blocking
        #region Blocking
        /// <summary>
        /// Create block settings ruleParameters.
        /// </summary>
        /// <param name="isLJoin"></param>
        /// <param name="jti"></param>
        public void CreateBlockRuleParameters(JoinTypeInfo jti, bool isLJoin = false)
        {
            // Block parameters go straight into the top-level list, not into a group, and each one
            // is created in its own try.
            try
            {
                var lenghtParameter = new RuleParameterExtended(doc, this.GroupName + "ruleBlockLength",
                    Ac.Mui.Localization.GetString("globalCaptionBlockLength"), UnitType.UT_Length,
                    this._connectionConfig.BlockLength, "", true, false, this.GroupName)
                {
                    IsVisible = jti.IsBlockingLength,
                };

                lenghtParameter.ValidationCallback = Validator.ValidateDoubleValuePossitive;

                // Name is GroupName plus "ruleBlockLength". SetBlockingRuleParametersVisibility
                // and UpdateBlockRuleParameters look it up under that name.
                this.RuleParameters.Add(lenghtParameter);
            }
            catch
            {
            }

            try
            {

                var spacingParameter = new RuleParameterExtended(doc, this.GroupName + "ruleSideBlockSpacing",
                    Ac.Mui.Localization.GetString("globalCaptionBlockSpacing"), UnitType.UT_Length,
                    this._connectionConfig.BlockMaxSpacing, "", true, false, this.GroupName)
                {
                    IsVisible = jti.IsBlocking,
                };

                spacingParameter.ValidationCallback = Validator.ValidateDoubleValuePossitive;

                this.RuleParameters.Add(spacingParameter);
            }
            catch
            {
            }

            try
            {
                // Boolean bottom-offset flag whose initial visibility comes from
                // jti.IsBlockingOffset.
                var bottomOfsetParameter = new RuleParameterExtended
                {
                    IsVisible = jti.IsBlockingOffset,
                    Group = this.GroupName,
                    Name = this.GroupName + "ruleBlockBottomOffset",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionBlockBottomOffset"),
                    ValueString = Convert.ToString(this._connectionConfig.BlockBottomOffset),
                };
                // For an L join where the bottom offset is not applicable, the value is forced to
                // true, hidden, whatever the configuration held. UpdateBlockRuleParameters then
                // writes true back.
                if (isLJoin && !jti.IsBlockingOffset)
                {
                    bottomOfsetParameter.ValueString = Convert.ToString(true);
                }
                bottomOfsetParameter.SetDataType(typeof(bool));

                // Added through _ruleParameters, while the two block parameters above use
                // RuleParameters.
                _ruleParameters.Add(bottomOfsetParameter);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Set blocking ruleParameters visibility
        /// </summary>
        /// <param name="jti"></param>
        public void SetBlockingRuleParametersVisibility(JoinTypeInfo jti)
        {
            //Blocking length
            try
            {
                // Same join-type flags as at creation, so a join type change can show or hide
                // these parameters without recreating them.
                this.RuleParameters.First(x => x.Name == this.GroupName + "ruleBlockLength").IsVisible = jti.IsBlockingLength;
            }
            catch
            {

            }

            //Spacing
            try
            {
                this.RuleParameters.First(x => x.Name == this.GroupName + "ruleSideBlockSpacing").IsVisible = jti.IsBlocking;
            }
            catch
            {

            }

            //Bottom offset
            try
            {
                this.RuleParameters.First(x => x.Name == this.GroupName + "ruleBlockBottomOffset").IsVisible = jti.IsBlockingOffset;
            }
            catch
            {

            }

        }

        /// <summary>
        /// Update rule parameters from blocking settings.
        /// </summary>
        public void UpdateBlockRuleParameters()
        {
            //Block Length
            try
            {
                // Each block field is written back independently, with the stored value passed
                // alongside the lookup.
                this._connectionConfig.BlockLength = this.RuleParameters.First(x => x.Name == this.GroupName + "ruleBlockLength")
                    .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length,
                    this._connectionConfig.BlockLength);
            }
            catch
            {
            }

            //Spacing
            try
            {
                this._connectionConfig.BlockMaxSpacing =
                    this.RuleParameters.First(x => x.Name == this.GroupName + "ruleSideBlockSpacing").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length,
                        this._connectionConfig.BlockMaxSpacing);
            }
            catch
            {
            }

            //Offset
            try
            {
                this._connectionConfig.BlockBottomOffset = this.RuleParameters.First(x => x.Name == this.GroupName + "ruleBlockBottomOffset")
                    .GetValueBoolean();
            }
            catch
            {
            }

        }
        #endregion
        //Frame End Offset.

        #region FrameEnd
        /// <summary>
        /// Create frameEndOffset ruleParameters
        /// </summary>
        /// <param name="recalculateByConnectionAngleIsVisible"></param>
        public void CreateFrameEndOffsetRuleParameters(bool recalculateByConnectionAngleIsVisible = false)
        {
            // A single try here: a failure part way through leaves the later frame end parameters
            // uncreated.
            try
            {
                RuleParameterExtended parametersGroup = new RuleParameterExtended
                {
                    ToolTipDescription = "Black",
                    Name = "frameEndOffsetParametersGroup",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionFrameExtensionParameters"),
                    ValueObject = this._frameEndOffsetParameters
                };

                // The group has no PropertyChanged handler attached, so edits in this collection
                // do not reach PropertyChangedMy.
                this.RuleParameters.Add(parametersGroup);

                // The core-thickness flag is named with the GroupName prefix.
                // UpdateFrameEndOffsetRuleParameters finds it through FindParameter under that
                // name.
                var core = RuleParameterExtended.CreateBooleanParameter(GroupName + "AddCoreThicknessToFrameHostEndOffset",
                    Ac.Mui.Localization.GetString("globalCaptionAddCoreThicknessToFrameHostOffset"),
                    _connectionConfig.AddCoreThicknessToFrameHostEndOffset);

                // Shown only for a free L join on a configuration that is not main frame, and only
                // while the open-all-tree setting is on.
                core.IsVisible = _endJoinType.IsFreeLJoin() && !_ct.IsMainFrame() && GLOBAL_SETTINGS.OPEN_ALL_TREE;

                _frameEndOffsetParameters.Add(core);

                // The stored offset is shown negated. Example: a stored FrameHostEndOffset of 0.5
                // appears as -0.5, and the update method negates it back.
                RuleParameterExtended frameEndOffset = new RuleParameterExtended(this.doc, this.GroupName + "rpFrameHostEndOffset", Ac.Mui.Localization.GetString("globalCaptionFrameHostEndOffset"),
                        UnitType.UT_Length, -this._connectionConfig.FrameHostEndOffset, "", true, false, this.GroupName);

                frameEndOffset.ValidationCallback = Validator.ValidateDouble;

                this._frameEndOffsetParameters.Add(frameEndOffset);


                RuleParameterExtended recalculateFrameHostEndOffsetByConnectionAngle = new RuleParameterExtended
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = this.GroupName,
                    Name = this.GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByConnectionAngle"),
                    ValueString = Convert.ToString(this._connectionConfig.RecalculateEndOffsetByConnectionAngle),
                };

                recalculateFrameHostEndOffsetByConnectionAngle.SetDataType(typeof(bool));

                this._frameEndOffsetParameters.Add(recalculateFrameHostEndOffsetByConnectionAngle);


                // Second end offset, also negated for display. It is shown under the same
                // condition as the recalculation flags.
                RuleParameterExtended frameEndOffsetSecond = new RuleParameterExtended(this.doc, this.GroupName + "rpFrameHostEndOffsetSecond", Ac.Mui.Localization.GetString("globalCaptionFrameHostEndOffset"),
                        UnitType.UT_Length, -this._connectionConfig.FrameHostEndOffsetSecond, "", true, false, this.GroupName);

                frameEndOffsetSecond.IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE;

                frameEndOffsetSecond.ValidationCallback = Validator.ValidateDouble;

                this._frameEndOffsetParameters.Add(frameEndOffsetSecond);

                RuleParameterExtended recalculateFrameEndOffsetByBisectingAngleParameter = new RuleParameterExtended
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = this.GroupName,
                    Name = this.GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByBisectionAngle"),
                    ValueString = Convert.ToString(this._connectionConfig.RecalculateEndOffsetByBisectionAngle),
                };

                recalculateFrameEndOffsetByBisectingAngleParameter.SetDataType(typeof(bool));

                this._frameEndOffsetParameters.Add(recalculateFrameEndOffsetByBisectingAngleParameter);


                // Shown when frame end splits are enabled and the host is a wall, or when
                // open-all-tree is on.
                RuleParameterExtended moveEndByMainFrameStudParameter = new RuleParameterExtended
                {
                    IsVisible = (GLOBAL_SETTINGS.IsFrameEndSplitsEnabled(ct, this.doc) &&
                    GLOBAL_STATE.IsWall()) || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = this.GroupName,
                    Name = this.GroupName + "ruleRecalculateFrameHostEndOffsetByMainFrameStud",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByMainFrameStud"),
                    ValueString = Convert.ToString(this._connectionConfig.RecalculateFrameEndOffsetByMainFrame),
                };

                moveEndByMainFrameStudParameter.SetDataType(typeof(bool));


                this._frameEndOffsetParameters.Add(moveEndByMainFrameStudParameter);


            }
            catch
            {
            }
        }

        /// <summary>
        /// Update rule parameters about frame End Offset.
        /// </summary>
        public void UpdateFrameEndOffsetRuleParameters()
        {
            try
            {
                // FindParameter is used here instead of First, as in the other lookups.
                _connectionConfig.AddCoreThicknessToFrameHostEndOffset = _frameEndOffsetParameters.FindParameter(GroupName + "AddCoreThicknessToFrameHostEndOffset").GetValueBoolean();
            }
            catch
            {

            }
            try
            {
                // Negates twice so the sign matches the display. Example: an entry of -0.75 is
                // stored as 0.75, and the current stored value is passed negated to match the
                // shown sign.
                this._connectionConfig.FrameHostEndOffset = -this._frameEndOffsetParameters.First(x => x.Name == this.GroupName + "rpFrameHostEndOffset").GetValueDoubleFromDoubleOfFractional(this.doc, UnitType.UT_Length,
                -this._connectionConfig.FrameHostEndOffset);
            }
            catch
            {
            }

            try
            {
                // Same sign handling for the second offset.
                this._connectionConfig.FrameHostEndOffsetSecond = -this._frameEndOffsetParameters.First(x => x.Name == this.GroupName + "rpFrameHostEndOffsetSecond").GetValueDoubleFromDoubleOfFractional(this.doc, UnitType.UT_Length,
                -this._connectionConfig.FrameHostEndOffsetSecond);
            }
            catch
            {
            }

            try
            {
                // The three recalculation flags are copied back independently of each other.
                this._connectionConfig.RecalculateFrameEndOffsetByMainFrame =
                    this._frameEndOffsetParameters.First(x => x.Name == this.GroupName + "ruleRecalculateFrameHostEndOffsetByMainFrameStud").GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                this._connectionConfig.RecalculateEndOffsetByConnectionAngle =
                    this._frameEndOffsetParameters.First(x => x.Name == this.GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle").GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                this._connectionConfig.RecalculateEndOffsetByBisectionAngle =
                    this._frameEndOffsetParameters.First(x => x.Name == this.GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle").GetValueBoolean();
            }
            catch
            {
            }

        }

        #endregion

        #region Other

        /// <summary>
        /// Handler for the split, bridging and side stud collections, also called directly after
        /// creation. A sender that is not a RuleParameterExtended, including null, does nothing.
        /// </summary>
        public override void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {

                // Both prefixes are built from the current GroupName so they match the names given
                // at creation.
                var linkToWalllGroupname = this.GroupName + "linkToWall";

                var rp = sender as RuleParameterExtended;

                var splitGroupName = this.GroupName + "Split";

                if (rp != null)
                {

                    // Link to wall and build in place exclude each other. Turning one on clears
                    // the other, and turning one off changes nothing. The partner is looked up in
                    // the side stud collection by its full name; if it is not found there, First
                    // throws and the outer catch skips the split handling below.
                    if (rp.Name.StartsWith(linkToWalllGroupname + "ruleLinkToWall") && rp.GetValueBoolean())
                    {

                        var other = this._sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleBuildInPlace");
                        if (other.GetValueBoolean())
                        {
                            // Only true values are cleared. If this assignment raises a change for
                            // the partner, the partner now reads false, so the check above does
                            // not fire again.
                            other.ValueString = false.ToString();
                        }
                    }
                    if (rp.Name.StartsWith(linkToWalllGroupname + "ruleBuildInPlace") && rp.GetValueBoolean())
                    {

                        var other = this._sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleLinkToWall");
                        if (other.GetValueBoolean())
                        {
                            other.ValueString = false.ToString();
                        }
                    }

                    // Contains matches the prefixed split-at-stud name. Example: position 0 makes
                    // the split link and build parameters read-only; position 2 with split type
                    // Shorten does too; position 2 with Split makes them editable.
                    if (rp.Name.Contains("splitAtStudPossition"))
                    {
                        var b = rp.GetValueInteger() != 0 && GetCurrentSplitType() == SplitMode.Split;

                        // FirstOrDefault and the null check in SetEnabled let this run when those
                        // parameters were never created.
                        this.SetEnabled(this._splitParameters.FirstOrDefault(x => x.Name == splitGroupName + "ruleLinkToWall"),
                             b);

                        this.SetEnabled(this._splitParameters.FirstOrDefault(x => x.Name == splitGroupName + "ruleBuildInPlace"),
                            b);
                    }

                    // A split type change updates the split-at-stud caption and then runs this
                    // handler again for that parameter, so the enabled state follows the new type.
                    if (rp.Name == "ruleSplitType")
                    {
                        var v = this.GetCurrentSplitType();

                        var splitParameter = this._splitParameters.FirstOrDefault(x => x.Name == splitGroupName + "splitAtStudPossition");
                        if (splitParameter != null)
                        {
                            splitParameter.Caption = GetSplitAtStudCaption(v);
                        }

                        // If the split-at-stud parameter is absent, null is passed and the nested
                        // call does nothing.
                        this.PropertyChangedMy(splitParameter, null);
                    }

                    try
                    {
                        // These four names are the join selectors. A change to any of them
                        // switches between the custom-join editor and the standard type
                        // parameters.
                        if (rp.Name == "FreeEndType" || rp.Name == "ruleLeftWallEndType" || rp.Name == "ruleTJoinType" || rp.Name == "ruleVJoinType")
                        {
                            var isCusomJoin = IsCustomJoin(rp);

                            // A custom join shows the custom-join entry and hides the parameters
                            // whose names start with LNonRotatableType or CommonTypeInfoBase.
                            // Non-custom joins do the opposite. Material parameters are hidden in
                            // both cases.
                            this.RuleParameters.SetVisibilityForParameter("customJoinRuleParameter", isCusomJoin);
                            this.RuleParameters.SetVisibilityForParametersStartingWith("LNonRotatableType", !isCusomJoin);
                            this.RuleParameters.SetVisibilityForParametersStartingWith("CommonTypeInfoBase", !isCusomJoin);
                            this.RuleParameters.SetVisibilityForParametersContaining("ruleMaterial", false);

                            // Only a change to ruleVJoinType passes true for the V join flag, so a
                            // change to any other selector hides all three link parameters.
                            this.SetLinkToWallVisibility(isCusomJoin, rp.Name == "ruleVJoinType");
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        // When the changed parameter is not the group entry itself, the side stud
                        // group is shown if any child is visible or if open-all-tree is on.
                        if (rp.Name != "sideStudOffsetParametersGroup")
                        {
                            var side = RuleParameters.FindParameter("sideStudOffsetParametersGroup");
                            if (side != null)
                            {
                                var isVisible = _sideStudOffsetParameters.Any(x => x.IsVisible) || GLOBAL_SETTINGS.OPEN_ALL_TREE;
                                side.IsVisible = isVisible;
                            }
                        }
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
        /// Determine if joint is custom.
        /// </summary>
        private static bool IsCustomJoin(RuleParameterExtended rp)
        {
            try
            {
                // Reads the selected join name and converts it to an enum member name before
                // parsing.
                var joinType = rp.GetValueString();

                if (joinType.StartsWith("F"))
                {
                    // Replace changes every "F" in the string, not only the first. Example: "FxF"
                    // becomes "_x_".
                    joinType = joinType.Replace("F", "_");
                }

                // The T join selector parses as TJoinType. Every other selector parses as
                // FrameEndType.
                if (rp.Name == "ruleTJoinType")
                {
                    var tJoin = (TJoinType)Enum.Parse(typeof(TJoinType), joinType);

                    var isCusomJoin = tJoin.IsCustomJoin();

                    return isCusomJoin;
                }
                else
                {
                    var joinEndType = (FrameEndType)Enum.Parse(typeof(FrameEndType), joinType);

                    var isCusomJoin = joinEndType.IsCustomJoin();

                    return isCusomJoin;
                }
            }
            catch
            {
            }

            // Reached when parsing fails or the value is null, so an unknown join name counts as
            // not custom.
            return false;
        }
        private static bool IsCustomJoin(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            try
            {
                // The keys are checked in this order, and the first one present decides the result
                // even if a later selector is also present.
                var keys = new List<string>
                {
                    "FreeEndType",
                    "ruleLeftWallEndType",
                    "ruleTJoinType",
                    "ruleVJoinType"
                };
                // Returns false when none of the four selectors exists in the given collection.
                foreach (string key in keys)
                {
                    var rp = ruleParameters.FindParameter(key);
                    if (rp != null)
                    {
                        return IsCustomJoin(rp);
                    }
                }
            }
            catch
            {

            }

            return false;
        }

        //Split Mode
        /// <summary>
        /// Return caption to split at stud.
        /// </summary>
        /// <param name="splitType"></param>
        /// <returns></returns>
        private string GetSplitAtStudCaption(SplitMode splitType)
        {
            // Only Shorten gets the shorten caption. Every other SplitMode, including Split, uses
            // the split caption.
            if (splitType == SplitMode.Shorten)
            {
                return FramingLocalizationUtils.GetString("labelShortenAtStud");
            }
            else
            {
                return FramingLocalizationUtils.GetString("labelSplitAtStud");
            }
        }

        /// <summary>
        /// Set rule parameter enable.
        /// </summary>
        private void SetEnabled(RuleParameterExtended rp, bool isEnabled)
        {
            // Tolerates null because PropertyChangedMy passes FirstOrDefault results for
            // parameters that may not exist.
            if (rp != null)
            {
                rp.ReadOnly = !isEnabled;
            }
        }

        //Custom Joins

        /// <summary>
        /// Create ruleParameters for Custom join.
        /// </summary>
        public void CreateCustomJoinRuleParameters()
        {
            //Create Available types
            RuleParameterExtended typesRuleParameter = new RuleParameterExtended();

            //Populate all available types. This list will be used for custom joins. 
            DefaultSettingsUtilities.FillBeamTypes(doc, _typesFilter,
                GlobalBeams, _mt, typesRuleParameter, GLOBAL_STATE.GetFamilyFilter(doc, ct, false, false), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false));


            //Add info about custom join.
            _connectionConfig.CustomConnection.UiData.Identity = new CustomJoinTypeIdentity(_endJoinType, _extendEndsEnabled);

            // The definition gets an identity with the same join type and extend flag as the UI
            // data, so both refer to the same custom join kind.
            _connectionConfig.CustomConnection.Definition.Identity = new CustomJoinTypeIdentity(_endJoinType, _extendEndsEnabled);


            //Also this types will be used for Custom connections.
            _connectionConfig.CustomConnection.UiData.AllAvailableTypes = typesRuleParameter.KeyValues;



            //Create new empty connection if instance configuration is diffrent from original.
            if (string.IsNullOrWhiteSpace(_connectionConfig.CustomConnection.Definition.ConfigurationName))
            {
                // A definition with no configuration name is replaced by the converted default
                // configuration for this identity, or by an empty one, via
                // GetDefaultConfigThenEmpty. The current definition is also passed to the
                // converter.
                _connectionConfig.CustomConnection.Definition = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(
                    CustomJoinVmRepository.GetDefaultConfigThenEmpty(new CustomJoinTypeIdentity(_endJoinType, _extendEndsEnabled)), _connectionConfig.CustomConnection.Definition);
            }

            // The condition reduces to: instance configuration, or a definition with at least one
            // item. In that case the current definition is converted against the available types
            // and put first in the list.
            if (_isInstanceConfiguration || (!_isInstanceConfiguration && _connectionConfig.CustomConnection.Definition.Items.Count > 0))
            {
                //Keep original
                var importConfig = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(
                    _connectionConfig.CustomConnection.Definition, _connectionConfig.CustomConnection.Definition,
                    _connectionConfig.CustomConnection.UiData.AllAvailableTypes);

                // The inserted entry is labelled with the localized select text, with "-- Select
                // --" as the fallback. It uses GUID "-1" and is marked valid.
                importConfig.ConfigurationName = Ac.Mui.Localization.GetString("listItemSelect", "-- Select --");
                importConfig.GUID = "-1";
                importConfig.IsConfigurationTypesValid = true;
                // Inserted at index 0, so it comes before every configuration already in the list.
                _connectionConfig.CustomConnection.UiData.AllAvailableConfigurations.Insert(0, importConfig);
            }

            //Add to unit data.

            _connectionConfig.CustomConnection.Definition.Items.ForEachExt(x => x.TypeDefinition._doc = doc);

            // Nested type definitions get the document only where the JoinItemDefinition and its
            // TypeDefinition are not null.
            _connectionConfig.CustomConnection.Definition.Items.Where(x => x.JoinItemDefinition?.TypeDefinition != null).ForEachExt(x => x.JoinItemDefinition.TypeDefinition._doc = doc);

            // The preview uses the JoinItemDefinition of each item in the definition's current
            // order.
            _connectionConfig.CustomConnection.UiData.PreviewData = new CustomJoinVm()
            {
                Items = new ObservableCollectionEx<ItemInJoinVm>(_connectionConfig.CustomConnection.Definition.Items.Select(x => x.JoinItemDefinition))
            };


            // When the definition reports that its configuration list changed, the UI data raises
            // a property change for AllAvailableConfigurations so the bound list refreshes.
            _connectionConfig.CustomConnection.Definition.RaiseConfigurationListChangedEvent = new WeakAction(() =>
             {
                 _connectionConfig.CustomConnection.UiData.OnPropertyChanged(nameof(CustomJoinVm.AllAvailableConfigurations));
             }, false);

            // This name is the one PropertyChangedMy shows or hides when a join selector changes
            // between custom and standard.
            RuleParameterExtended customConnection = new RuleParameterExtended()
            {
                Name = "customJoinRuleParameter",
                ValueObject = _connectionConfig.CustomConnection,
            };

            // Added last, after the custom connection and its UI data are fully set up.
            RuleParameters.Add(customConnection);

        }


        /// <summary>
        /// Refreshes type information on every item of the custom definition and on its nested item
        /// definition. It runs from UpdateLinkToWallRuleParameters.
        /// </summary>
        private void UpdateCustomJoinParameters()
        {
            try
            {
                // One try around the loop: an exception on one item leaves that item and all later
                // items without refreshed type information.
                foreach (var item in _connectionConfig.CustomConnection.Definition.Items)
                {
                    item.TypeDefinition.UpdateTypeInfo(doc, false);
                    // The depth flag on both type definitions is copied from the item's
                    // DepthByLayer setting.
                    item.TypeDefinition.IsDepthDefinedByExternalSources = item.JoinItemDefinition.DepthByLayer;
                    if (item.JoinItemDefinition?.TypeDefinition != null)
                    {
                        // The nested type definition is refreshed and flagged only when it exists.
                        item.JoinItemDefinition.TypeDefinition.UpdateTypeInfo(doc, false);
                        item.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources = item.JoinItemDefinition.DepthByLayer;
                    }
                }
            }

            catch
            {
            }
        }
        #endregion
    }
}

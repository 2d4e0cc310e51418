/*
 * Builds the editable rule rows for an opening's cripple and top/bottom trimmer settings, and
 * writes their values back. There are two paths: a joined opening's CrippleSettings, or a
 * DefaultOpeningFrameInfoBase. Each CreateRuleParameters overload fills _ruleParameters and
 * attaches a property-changed handler. The matching UpdateFromRuleParameters overload must be
 * called later with the same kind of source, because it finds rows only by name. The joined path
 * creates fresh rows from the config. The opening path gathers rows by name from
 * openingInfo.RuleParametersB and adds type, width, depth and depth-by-core rows for each top
 * trimmer layered type. The two handlers switch rows between read-only and editable as other rows
 * change, and many failures are caught and dropped.
 */
using Ac.Hlp.Resources;
using MideLia.Atlas.TypeCache;
using MideLia.Common;
using MideLia.ElementProxies;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Combos.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.BottomTrimmer;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.TopTrimmer;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.TypeModel;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.UnitUtilities;
using MideLia.Revit.Wrappers.TypeWrappers;
using MessageBoxExV01;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.FramingAppAssistant;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Hlp;
using MideLia.Revit.FramingExtensions4D.Properties;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Revit.FramingExtensions4D.Classes.LoggerSetup;
using MideLia.CollectionExtensions;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.FramingAppAssistant.CommitableAppSettings;
using MessageBoxEx;
using static MideLia.Revit.FramingExtensions4D.Forms.RP.ObservableCollectionExOfRuleParameterExtendedExtensions;
using static MideLia.Revit.FramingExtensions4D.Forms.RP.ObservableRuleParametersExtensions;
using static MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningHeaderTypeUtils;
using static MideLia.Revit.FramingExtensions4D.Classes.Utils.FramingBeamUtils;
using static MideLia.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils;
using MideLia.Revit.FramingExtensions4D.Forms;
using Enum = System.Enum;
using Localization = Ac.Mui.Localization;
using MessageBox = MessageBoxEx.MessageBoxEx;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Groups cripple and trimmer rule rows. _ruleParameters and _typesFilter come from the base
    /// class. GroupName is the shown group caption and is also passed to the layered types update
    /// in the opening path.
    /// </summary>
    public class CommonOpInfo : OpenigComponentWithTypeVM
    {
        /// <summary>
        /// Set to true only by the joined-opening overload of CreateRuleParameters. [XmlIgnore]
        /// keeps it out of XML serialization.
        /// </summary>
        [XmlIgnore] public bool IsTopTrimmers;
        /// <summary>
        /// Holds openingInfo.TopTrimmerLayeredTypes when the opening overload finds it with a
        /// non-null Types list, and stays null otherwise.
        /// </summary>
        private TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> _topTrimmerLayeredTypesForMissingTypeReport;

        /// <summary>
        /// These four rows are reassigned on every pass of the layered-types loop in the opening
        /// overload. After the loop they refer to the rows of the last type; if there are no types,
        /// they keep whatever value they had before.
        /// </summary>
        public RuleParameterExtended TopBottomTrimmerType { get; set; }

        public RuleParameterExtended TopBottomTrimmerTypeWidth { get; set; }

        public RuleParameterExtended TopBottomTrimmerTypeDepth { get; set; }

        public RuleParameterExtended TopBottomTrimmerTypeDepthByCore { get; set; }
        public RuleParameterExtended RuleTopBottomTrimmerIsPreassembled { get; set; }

        #region .ctors

        public CommonOpInfo(TypesFilter typesFilter) : base(typesFilter)
        {
            // Default caption for the group. The joined overload replaces it with the top cripples
            // caption.
            GroupName = GetString("globalCaptionCripples");
        }

        /// <summary>
        /// Builds rows for a joined opening from jOpeningConfig.CrippleSettings. Each row name here
        /// is looked up by the joined overload of UpdateFromRuleParameters, so renaming a row
        /// breaks the read-back. Material decides visibility: the diagonal placing, diagonal offset
        /// and cripple type rows are shown only for steel.
        /// </summary>
        public void CreateRuleParameters(
            JoinedOpeningConfig jOpeningConfig,
            Document doc,
            BeamTypesCahce beamCache, 
            StructuralMaterialType mt)
        {
            GroupName = GetString("globalCaptionTopCripples");
            IsTopTrimmers = true;
            // No opening info is passed on this path, unlike the opening overload, which passes
            // openingInfo.
            Init(doc, beamCache, ct, null);

            // A fresh collection replaces any rows from an earlier call. Its change handler is
            // PropertyChangedJoinedOpeningTopCripples.
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedJoinedOpeningTopCripples);
            // Indent put in front of every caption in this group.
            const string pad = "    ";
            var cs = jOpeningConfig.CrippleSettings;

            var ruleTopCripplesPlacingByVirtualHeader = new RuleParameterExtended
            {
                Name = "ruleTopCripplesPlacingByVirtualHeader",
                Caption = pad + Localization.GetString("globalCaptionTopCripplesPlacingByVirtualHeader"),
                ValueString = Convert.ToString(cs.TopCripplesPlacingByVirtualHeader)
            };
            // Boolean master switch. When it is visible and false, the handler makes every other
            // row read-only.
            ruleTopCripplesPlacingByVirtualHeader.SetDataType(typeof(bool));
            _ruleParameters.Add(ruleTopCripplesPlacingByVirtualHeader);

            var ruleRotate180TopCrippleFirst = new RuleParameterExtended
            {
                IsVisible = GLOBAL_SETTINGS.IsRotate180Visible(),
                ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                Group = GroupName,
                Name = "ruleRotate180TopCrippleFirst",
                Caption = pad + Localization.GetString("globalCaptionRotate180"),
                ValueString = Convert.ToString(cs.Rotate180)
            };
            ruleRotate180TopCrippleFirst.SetDataType(typeof(bool));
            _ruleParameters.Add(ruleRotate180TopCrippleFirst);

            var studSpacing = new RuleParameterExtended
            {
                Name = "TopCrippleStudCount_Rule",
                Caption = pad + Localization.GetString("globalCaptionTopCrippleStudSpacing")
            };

            // This row is named TopCrippleStudCount_Rule but holds cs.Spacing as a length value
            // for doc. The read-back writes it to cs.Spacing, not to StudCount.
            studSpacing.SetValueDouble(doc, UnitType.UT_Length, cs.Spacing, true);
            studSpacing.SetDataType(typeof(double));
            studSpacing.ValidationCallback = Validator.ValidateDoubleValuePossitive;
            _ruleParameters.Add(studSpacing);

            var placeDiagonal = new RuleParameterExtended
            {
                IsVisible = mt == StructuralMaterialType.Steel,
                ReadOnly = mt == StructuralMaterialType.Wood,
                Name = "TopCripplePlaceDiagonal_Rule",
                Caption = pad + Localization.GetString("globalCaptionTopCripplePlaceDiagonal"),

            };
            // For wood the config itself is changed: DiagonalPlacing is forced off before the row
            // reads it. The row therefore shows false, and a later read-back stores false again.
            if (mt == StructuralMaterialType.Wood)
            {
                cs.DiagonalPlacing = false;
            }
            placeDiagonal.ValueString = Convert.ToString(cs.DiagonalPlacing);
            placeDiagonal.SetDataType(typeof(bool));
            _ruleParameters.Add(placeDiagonal);

            var diagonalOffsetTop = new RuleParameterExtended
            {
                IsVisible = mt == StructuralMaterialType.Steel,
                Name = "TopCrippleDiagonalOffset",
                Caption = pad + Localization.GetString("globalCaptionTopCrippleDiagonalOffsetTop")
            };
            // Offset used with diagonal placing. It is set as a length for doc, like the spacing
            // row, and the handler makes it editable only while diagonal placing is on.
            diagonalOffsetTop.SetValueDouble(doc, UnitType.UT_Length, cs.DiagonalOffset, true);
            diagonalOffsetTop.SetDataType(typeof(double));
            diagonalOffsetTop.ValidationCallback = Validator.ValidateDoubleValuePossitive;
            _ruleParameters.Add(diagonalOffsetTop);

            var studCount = new RuleParameterExtended
            {
                Name = "TopCrippleNumberOfStuds_Rule",
                Caption = pad + Localization.GetString("globalCaptionTopCrippleNumberOfStuds"),
                ValueString = Convert.ToString(cs.StudCount)
            };
            // Whole number of cripples. The read-back passes the current cs.StudCount to
            // GetValueInteger along with the row.
            studCount.SetDataType(typeof(int));
            _ruleParameters.Add(studCount);

            // Both use-trimmer-family rows are hidden and always start as false. The joined
            // read-back does not read either of them.
            var useTrimmersCrippleTop = new RuleParameterExtended
            {
                IsVisible = false,
                Name = "ruleUseTrimmerFamilyForTopCripples",
                Caption = pad + Localization.GetString("globalCaptionUseTrimmerFamilyForTopCripples"),
                ValueString = Convert.ToString(false)
            };
            useTrimmersCrippleTop.SetDataType(typeof(bool));
            _ruleParameters.Add(useTrimmersCrippleTop);

            var useTrimmersCrippleBottom = new RuleParameterExtended
            {
                IsVisible = false,
                Name = "ruleUseTrimmerFamilyForBottomCripples",
                Caption = pad + Localization.GetString("globalCaptionUseTrimmerFamilyForTopCripples"),
                ValueString = Convert.ToString(false)
            };
            useTrimmersCrippleBottom.SetDataType(typeof(bool));
            _ruleParameters.Add(useTrimmersCrippleBottom);

            var distributeBySpacingTop = new RuleParameterExtended
            {
                Name = "TopCrippleDistributeBySpacing_Rule",
                Caption = pad + Localization.GetString("globalCaptionTopCrippleDistributeBySpacing"),
                ValueString = Convert.ToString(cs.DistributeBySpacing)
            };
            distributeBySpacingTop.SetDataType(typeof(bool));
            _ruleParameters.Add(distributeBySpacingTop);

            var panelType = new RuleParameterExtended
            {
                Name = "TopCrippleType_Rule",
                IsVisible = mt == StructuralMaterialType.Steel,
                Caption = pad + Localization.GetString("globalCaptionCrippleType")
            };
            // Offers one choice per CrippleType value, keyed by the enum name and shown with its
            // description. The selected key is cs.PanelType's name, which Enum.Parse turns back
            // into the value on read-back.
            foreach (CrippleType ct in Enum.GetValues(typeof(CrippleType))) panelType.AddKeyValue(Enum.GetName(typeof(CrippleType), ct), GetDescription(ct));
            panelType.ValueString = Enum.GetName(typeof(CrippleType), cs.PanelType);
            panelType.SetDataType(typeof(string));
            _ruleParameters.Add(panelType);

            // The spacing-type row comes from a factory shared with DefaultOpeningFrameInfoBase.
            // The read-back and the handler re-run both look it up as CrippleSpacingType_Rule.
            _ruleParameters.Add(DefaultOpeningFrameInfoBase.CreateCrippleSpacingTypeRule(pad, cs.SpacingType));

            // Runs the handler once by hand for the virtual-header row, with an empty property
            // name so the ReadOnly filter lets it through. This sets the starting states: if that
            // row is visible and false, every other row becomes read-only. If it is true, all rows
            // are unlocked and the dependent rows are checked again.
            PropertyChangedJoinedOpeningTopCripples(ruleTopCripplesPlacingByVirtualHeader, new PropertyChangedEventArgs(string.Empty));
        }


        /// <summary>
        /// Builds rows for a single opening. It gathers existing rows from
        /// openingInfo.RuleParametersB by name and adds per-type rows for each top trimmer layered
        /// type. isDoor changes only the order of the cripple and bottom trimmer rows that follow.
        /// </summary>
        public void CreateRuleParameters(DefaultOpeningFrameInfoBase openingInfo, Document doc, BeamTypesCahce beamCache, bool isDoor = false)
        {
            Init(doc, beamCache, ct, openingInfo);

            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedCoOpInfo);
            // Top trimmer rows. TopTrimmerStudCount is later read outside any try block, so a
            // missing row makes the read-back throw.
            _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleRotate180TopTrimmerFirst"));
            _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopTrimmerStudCount"));
            // The preassembled row is optional: it is added only when found.
            var preassembled = openingInfo.RuleParametersB.FindParameter("TopBottomTrimmerIsPreassembled");
            if (preassembled != null)
            {
                _ruleParameters.Add(preassembled);
            }

            // Per-type rows are added only when both the layered types object and its Types list
            // exist.
            if (openingInfo.TopTrimmerLayeredTypes != null && openingInfo.TopTrimmerLayeredTypes.Types != null)
            {
                _topTrimmerLayeredTypesForMissingTypeReport = openingInfo.TopTrimmerLayeredTypes;
                // curentNum starts at 1 and equals i + 1 on each pass. The first type gets rows
                // named ruleBeamType1, ruleWidth1 and ruleDepth1; the second gets ruleBeamType2
                // and so on.
                var curentNum = 1;
                for (var i = 0; i < openingInfo.TopTrimmerLayeredTypes.Types.Count; i++)
                {
                    var type = openingInfo.TopTrimmerLayeredTypes.Types[i];
                    var num = curentNum.ToString();

                    const string captionType = "globalCaptionType";
                    var topTrimmerTypeRoleName = "ruleBeamType" + num;
                    // The header material class is cast to StructuralMaterialType and passed in
                    // with _typesFilter. The created row is returned through the out parameter and
                    // kept in TopBottomTrimmerType.
                    var typeOpeningRule = AddBeamTypeRule(topTrimmerTypeRoleName, Localization.GetString(captionType), 
                        type, num, (StructuralMaterialType)openingInfo.MaterialClassHeader, out var ruleParameterExtended, _typesFilter);
                    TopBottomTrimmerType = ruleParameterExtended;
                    // The width and depth rows take their unit types from the B and H parameters
                    // of the symbol that FillTypeDimensions returns for this type.
                    var fSymbol= FillTypeDimensions(type, typeOpeningRule);
                    var widthUnitType = fSymbol.GetBParameterUnitType();
                    var depthUnitType = fSymbol.GetHParameterUnitType();
                    TopBottomTrimmerTypeWidth = AddBeamWidthRule(type, $"ruleWidth{num}", Localization.GetString("ruleWidth"), widthUnitType);
                    TopBottomTrimmerTypeDepth = AddBeamDepthRule(type, $"ruleDepth{num}", Localization.GetString("ruleDepth"), depthUnitType);
                    TopBottomTrimmerTypeDepthByCore = AddDepthByCoreRule(type, curentNum);
                    curentNum++;
                }
            }
            // Both branches add the same seventeen rows and differ only in order. Doors add
            // TopCrippleDistributeBySpacing_Rule after the virtual-header row and put the cripple
            // type and spacing type rows last.
            if (!isDoor)
            {
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleRotate180BottomTrimmerFirst"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("BottomTrimmerStudCount"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleRotate180TopCrippleFirst"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopCrippleStudCount_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopCripplePlaceDiagonal_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopCrippleDiagonalOffset"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopCrippleNumberOfStuds_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopCrippleDistributeBySpacing_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleUseTrimmerFamilyForTopCripples"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleUseTrimmerFamilyForBottomCripples"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleTopCripplesPlacingByVirtualHeader"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("BottomCrippleNumberOfStuds_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("BottomCrippleDistributeBySpacing_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopCrippleType_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("CrippleSpacingType_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleRotate180BottomCrippleFirst"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("BottomCrippleStudCount_Rule"));
            }
            else
            {
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleRotate180BottomTrimmerFirst"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("BottomTrimmerStudCount"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleRotate180TopCrippleFirst"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopCrippleStudCount_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopCripplePlaceDiagonal_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopCrippleDiagonalOffset"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopCrippleNumberOfStuds_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleUseTrimmerFamilyForTopCripples"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleUseTrimmerFamilyForBottomCripples"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleTopCripplesPlacingByVirtualHeader"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopCrippleDistributeBySpacing_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("BottomCrippleNumberOfStuds_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("BottomCrippleDistributeBySpacing_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("ruleRotate180BottomCrippleFirst"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("BottomCrippleStudCount_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("TopCrippleType_Rule"));
                _ruleParameters.Add(openingInfo.RuleParametersB.FindParameter("CrippleSpacingType_Rule"));
            }
        }

        /// <summary>
        /// Writes the joined-opening rows back into jOpeningConfig.CrippleSettings by row name.
        /// Everything sits in one try that swallows errors. A missing row or an unparsable enum
        /// name stops the update at that step: fields assigned before it keep their new values, and
        /// later fields keep their old ones.
        /// </summary>
        public void UpdateFromRuleParameters(JoinedOpeningConfig jOpeningConfig, Document doc)
        {
            try
            {
                {
                    var cs = jOpeningConfig.CrippleSettings;

                    // Reads the TopCrippleStudCount_Rule row into Spacing; this is the row that
                    // CreateRuleParameters filled from cs.Spacing. The current Spacing is passed
                    // along with doc.
                    cs.Spacing = _ruleParameters.ToList().Find(x => x.Name == "TopCrippleStudCount_Rule").GetValueDoubleFromDoubleOfFractional(
                        doc, UnitType.UT_Length, cs.Spacing);

                    // First throws if no row has this name, which ends the update here through the
                    // catch.
                    cs.DiagonalPlacing = _ruleParameters.First(x => x.Name == "TopCripplePlaceDiagonal_Rule").GetValueBoolean();

                    cs.DiagonalOffset = _ruleParameters.ToList().Find(x => x.Name == "TopCrippleDiagonalOffset").GetValueDoubleFromDoubleOfFractional(
                        doc, UnitType.UT_Length, cs.DiagonalOffset);

                    cs.StudCount = _ruleParameters.First(x => x.Name == "TopCrippleNumberOfStuds_Rule").GetValueInteger(cs.StudCount);

                    cs.DistributeBySpacing = _ruleParameters.FindParameter("TopCrippleDistributeBySpacing_Rule").GetValueBoolean();

                    // Enum.Parse turns the selected key, an enum name, back into the value. An
                    // unknown name throws and ends the update here.
                    cs.PanelType = (CrippleType)Enum.Parse(typeof(CrippleType), _ruleParameters.First(x => x.Name == "TopCrippleType_Rule").GetValueString());

                    cs.SpacingType = (CrippleSpacingType)Enum.Parse(typeof(CrippleSpacingType), _ruleParameters.First(x => x.Name == "CrippleSpacingType_Rule").GetValueString());

                    cs.Rotate180 = _ruleParameters.First(x => x.Name == "ruleRotate180TopCrippleFirst").GetValueBoolean();

                    // The virtual-header flag is written last, so any earlier failure leaves it
                    // unchanged.
                    cs.TopCripplesPlacingByVirtualHeader = _ruleParameters.First(x => x.Name == "ruleTopCripplesPlacingByVirtualHeader").GetValueBoolean();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the opening rows back into openingInfo by row name. Only some steps are wrapped
        /// in try blocks, so where a failure happens decides how much is written and whether the
        /// caller sees an exception.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultOpeningFrameInfoBase openingInfo, Document doc)
        {

            // These two lookups sit outside any try. A missing row makes First throw
            // InvalidOperationException, and nothing after it is written.
            openingInfo.BottomTrimmerStudCount = _ruleParameters.First(x => x.Name == "BottomTrimmerStudCount").GetValueInteger(1);
            openingInfo.TopTrimmerStudCount = _ruleParameters.First(x => x.Name == "TopTrimmerStudCount").GetValueInteger(1);

            try
            {
                // The layered types update is given the rows, GroupName and doc. Any failure there
                // is dropped, so the settings below are still written.
                if (openingInfo.TopTrimmerLayeredTypes != null)
                {
                    openingInfo.TopTrimmerLayeredTypes.UpdateFromRuleParameters(_ruleParameters, GroupName, doc, 1);
                }
            }
            catch
            {
            }

            // No try covers the steps from here through the spacing type. If a row is missing,
            // First throws; Find returns null, so the call on the result throws. Either way the
            // exception reaches the caller.
            openingInfo.BottomCrippleStudSpacing = _ruleParameters.ToList().Find(x => x.Name == "BottomCrippleStudCount_Rule").GetValueDoubleFromDoubleOfFractional(
                doc, UnitType.UT_Length, openingInfo.BottomCrippleStudSpacing);

            openingInfo.TopCrippleStudSpacing = _ruleParameters.ToList().Find(x => x.Name == "TopCrippleStudCount_Rule").GetValueDoubleFromDoubleOfFractional(
                doc, UnitType.UT_Length, openingInfo.TopCrippleStudSpacing);

            openingInfo.DiagonalPlacingTopCripple = _ruleParameters.First(x => x.Name == "TopCripplePlaceDiagonal_Rule").GetValueBoolean();

            openingInfo.TopCrippleDiagonalOffset = _ruleParameters.ToList().Find(x => x.Name == "TopCrippleDiagonalOffset").GetValueDoubleFromDoubleOfFractional(
                doc, UnitType.UT_Length, openingInfo.TopCrippleDiagonalOffset);

            openingInfo.TopCrippleStudCount = _ruleParameters.First(x => x.Name == "TopCrippleNumberOfStuds_Rule").GetValueInteger(openingInfo.TopCrippleStudCount);

            openingInfo.TopCrippleDistributeBySpacing = _ruleParameters.First(x => x.Name == "TopCrippleDistributeBySpacing_Rule").GetValueBoolean();

            // The value passed to GetValueInteger here is openingInfo.TopCrippleStudCount, not the
            // bottom count.
            openingInfo.BottomCrippleStudCount = _ruleParameters.FindParameter("BottomCrippleNumberOfStuds_Rule").GetValueInteger(openingInfo.TopCrippleStudCount);

            openingInfo.BottomCrippleDistributeBySpacing = _ruleParameters.First(x => x.Name == "BottomCrippleDistributeBySpacing_Rule").GetValueBoolean();

            // Enum.Parse throws on a name that is not a CrippleType member, and no catch covers
            // it.
            openingInfo.TopCriplePanelType = (CrippleType)Enum.Parse(typeof(CrippleType), _ruleParameters.First(x => x.Name == "TopCrippleType_Rule").GetValueString());

            openingInfo.CripleSpacingType = (CrippleSpacingType)Enum.Parse(typeof(CrippleSpacingType), _ruleParameters.First(x => x.Name == "CrippleSpacingType_Rule").GetValueString());

            // The four rotate flags are read in this order: top trimmer, bottom trimmer, top
            // cripple, bottom cripple. If one row is missing, the flags after it are skipped and
            // keep their old values.
            try
            {
                openingInfo.Rotate180TopTrimmer = _ruleParameters.First(x => x.Name == "ruleRotate180TopTrimmerFirst").GetValueBoolean();
                openingInfo.Rotate180BottomTrimmer = _ruleParameters.First(x => x.Name == "ruleRotate180BottomTrimmerFirst").GetValueBoolean();
                openingInfo.Rotate180TopCripple = _ruleParameters.First(x => x.Name == "ruleRotate180TopCrippleFirst").GetValueBoolean();
                openingInfo.Rotate180BottomCripple = _ruleParameters.First(x => x.Name == "ruleRotate180BottomCrippleFirst").GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                // UpdateBoolean is given the current value as well. The preassembled row is added
                // only when found, and any failure in this read-back is swallowed.
                openingInfo.TopBottomTrimmerIsPreassembled = _ruleParameters.UpdateBoolean("TopBottomTrimmerIsPreassembled", openingInfo.TopBottomTrimmerIsPreassembled);
            }
            catch
            {
            }
        }

        #endregion .ctors

        /// <summary>
        /// Change handler for the opening path. It first lets the base beam-type logic react to any
        /// change. It then applies the shared top cripple rules and the two local read-only
        /// toggles, and swallows any exception. Unlike the joined handler, it does not skip
        /// ReadOnly changes.
        /// </summary>
        private void PropertyChangedCoOpInfo(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                BeamTypePropertyChanged(sender, e);
                if (sender is RuleParameterExtended prop)
                {
                    TopCripplePropertyChangedHelper.TopCripplePropertyChanges(_ruleParameters, sender);

                    // Bottom cripples use either a count or a spacing. With distribute-by-spacing
                    // on, the count row is locked and the spacing row, named
                    // BottomCrippleStudCount_Rule, is editable; with it off, the reverse.
                    if (prop.Name == "BottomCrippleDistributeBySpacing_Rule")
                    {
                        if (prop.GetValueBoolean())
                        {
                            _ruleParameters.First(x => x.Name == "BottomCrippleNumberOfStuds_Rule").ReadOnly = true;
                            _ruleParameters.First(x => x.Name == "BottomCrippleStudCount_Rule").ReadOnly = false;
                        }
                        else
                        {
                            _ruleParameters.First(x => x.Name == "BottomCrippleNumberOfStuds_Rule").ReadOnly = false;
                            _ruleParameters.First(x => x.Name == "BottomCrippleStudCount_Rule").ReadOnly = true;
                        }
                    }

                    // The diagonal offset is editable only while diagonal placing is on. For
                    // example, turning placing off locks TopCrippleDiagonalOffset.
                    if (prop.Name == "TopCripplePlaceDiagonal_Rule")
                    {
                        if (prop.GetValueBoolean())
                        {
                            _ruleParameters.First(x => x.Name == "TopCrippleDiagonalOffset").ReadOnly = false;
                        }
                        else
                        {
                            _ruleParameters.First(x => x.Name == "TopCrippleDiagonalOffset").ReadOnly = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Change handler for the joined-opening path. CreateRuleParameters also calls it by hand,
        /// and it calls itself. Errors are swallowed.
        /// </summary>
        private void PropertyChangedJoinedOpeningTopCripples(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Changes to ReadOnly are skipped, so the ReadOnly flags this method sets do not
                // start another pass if they are reported back here. A null sender fails the type
                // test and does nothing.
                if (sender is RuleParameterExtended prop)
                    if (e.PropertyName != "ReadOnly")
                    {
                        TopCripplePropertyChangedHelper.TopCripplePropertyChanges(_ruleParameters, sender);

                        // Same offset rule as the opening handler: the offset row is editable only
                        // while diagonal placing is on.
                        if (prop.Name == "TopCripplePlaceDiagonal_Rule")
                        {
                            if (prop.GetValueBoolean())
                            {
                                _ruleParameters.First(x => x.Name == "TopCrippleDiagonalOffset").ReadOnly = false;
                            }
                            else
                            {
                                _ruleParameters.First(x => x.Name == "TopCrippleDiagonalOffset").ReadOnly = true;
                            }
                        }

                        // The virtual-header row acts as a master switch only while it is visible.
                        // False makes every other row read-only; true makes every other row
                        // editable.
                        if (prop is { Name: "ruleTopCripplesPlacingByVirtualHeader", IsVisible: true })
                        {
                            var isSettingsActive = prop.GetValueBoolean();
                            _ruleParameters.Where(x => 
                                x.Name != "ruleTopCripplesPlacingByVirtualHeader")
                                .ForEachExt(x =>
                            {
                                x.ReadOnly = !isSettingsActive;
                            });
                            // The blanket unlock above ignores the dependent states, so the three
                            // rows that drive them are run through this handler again. Example:
                            // with the header on and diagonal placing off, the loop unlocks
                            // TopCrippleDiagonalOffset, and the re-run with
                            // TopCripplePlaceDiagonal_Rule locks it again.
                            if (isSettingsActive)
                            {
                                PropertyChangedJoinedOpeningTopCripples(_ruleParameters.FindParameter("TopCrippleDistributeBySpacing_Rule"), e);
                                PropertyChangedJoinedOpeningTopCripples(_ruleParameters.FindParameter("CrippleSpacingType_Rule"), e);
                                PropertyChangedJoinedOpeningTopCripples(_ruleParameters.FindParameter("TopCripplePlaceDiagonal_Rule"), e);
                            }
                        }

                    }
            }
            catch
            {
            }
        }

    }
}

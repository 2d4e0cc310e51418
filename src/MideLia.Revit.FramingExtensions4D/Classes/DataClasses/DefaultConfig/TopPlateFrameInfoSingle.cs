/*
 * Holds the settings for a top plate or top cover and turns them into a list of
 * RuleParameterExtended items for editing, then reads the edited values back. CreateRuleParameters
 * must run first: it stores the document, builds fresh rule and frame-end-offset collections, lets
 * the base class add its items, and then appends the rotation, plate count, cut type, row, slope
 * and extend-ends entries. UpdateFromRuleParameters finds the same items by name and copies their
 * values into the properties. Most names are prefixed with GroupName, so GroupName must not change
 * between building and reading back. PropertyChangedMy reacts to row count edits by limiting the
 * build-in-place row number, and DefaultTopCover starts with zero plates.
 */
using System;
using System.Linq;
using System.Text;
using Ac.Mui;
using Autodesk.Revit.DB;
using System.Windows.Controls;
using MideLia.CollectionExtensions;

using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.CommonControls.Filtering.Interfaces.Persistance;

using MideLia.Extentions;

using MideLia.Revit.Extentions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Base;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.FramingExtensions4D.Forms.RP.Templates;
using MideLia.Revit.WPFStyles.ObservableCollections;



namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class TopPlateFrameInfoSingle : StudGroupFrameInfoBase
    {


        //TopPlats
		    
        
        public bool DoNotRotateBySlope { get; set; }

        /// <summary>
        /// Stored in the "ruleCutType" item as the enum member name and parsed back with
        /// UpdateEnum.
        /// </summary>
        public BridgingCutType CutType { get; set; }

        /// <summary>
        /// Holds the two end offsets and the two recalculation flags; written to the
        /// frame-end-offset list and read back in UpdateFrameEndOffsetRuleParameters.
        /// </summary>
        SideOffsetBase _additionalOffset = new SideOffsetBase();

        /// <summary>
        /// Set only by CreateRuleParameters; used for length unit conversion of the offset items
        /// and passed on to the base change handler, so it is null before that call.
        /// </summary>
        Autodesk.Revit.DB.Document _doc;

        /// <summary>
        /// Starts at 1; the frame constructor replaces it with the frame's top plate count and
        /// DefaultTopCover sets it to 0.
        /// </summary>
        int _top_Plate_N = 1;

        public int Top_Plate_N
        {
            get { return _top_Plate_N; }
            set { _top_Plate_N = value; }
        }

        /// <summary>
        /// Upper bound for BuildInPlaceRowNumber; CreateRuleParameters resets it to 1 for plates
        /// and keeps it only for a top cover.
        /// </summary>
        int _rowCount = 1;

        public int RowCount
        {
            get { return _rowCount; }
            set { _rowCount = value; }
        }

        /// <summary>
        /// Null until CreateRuleParameters assigns a new collection; the read-back and change
        /// handlers work on the collection that call builds.
        /// </summary>
        ObservableCollectionEx<RuleParameterExtended> _ruleParameters;



        /// <summary>
        /// Kept between 0 and RowCount by SynchronizeWithRowCount, and read-only while the row
        /// count is 0.
        /// </summary>
        public int BuildInPlaceRowNumber { get; set; }

        /// <summary>
        /// Nested list that becomes the ValueObject of the hidden "frameEndOffsetParametersGroup"
        /// item.
        /// </summary>
        ObservableCollectionEx<RuleParameterExtended> _frameEndOffsetParameters = new ObservableCollectionEx<RuleParameterExtended>();


        /// <summary>
        /// GroupName is the prefix of most rule names built later, so it is set before any items
        /// exist.
        /// </summary>
        public TopPlateFrameInfoSingle()
        {
            
    
            GroupName = "Top Plate";
            StudsType = StudType.TopStud;

        }

        /// <summary>
        /// Only the plate count is taken from the frame here.
        /// </summary>
        public TopPlateFrameInfoSingle(TotalFrame _totalWallFrame)
            : base(_totalWallFrame)
        {
            Top_Plate_N = PlateFrameExtensionUtils.GetTopPlateCount(_totalWallFrame);


        }

        /// <summary>
        /// Returns a new TopPlateFrameInfo, which is a different type from this class.
        /// </summary>
        public static TopPlateFrameInfo GetConfig()
        {
            return new TopPlateFrameInfo();
        }


        /// <summary>
        /// Left out of XML serialization; the list is rebuilt from the properties by
        /// CreateRuleParameters.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }






        public SideOffsetBase AdditionalOffset
        {
            get { return _additionalOffset; }
            set { _additionalOffset = value; }
        }

        /// <summary>
        /// Rebuilds both collections from scratch, so calling it again discards earlier items; the
        /// topCover flag chooses between the top cover and the plate layout of the list.
        /// </summary>
        public void CreateRuleParameters(Autodesk.Revit.DB.Document doc, string lengthFormat, string groupIdent,
            BeamTypesCahce beamCache, TypesFilter typesFilter, bool extendEndsEnabled, ConfigurationType ct, bool topCover = false)
        {
            _doc = doc;
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            _frameEndOffsetParameters = new ObservableCollectionEx<RuleParameterExtended>();

            string caption = "";

            // The rename happens before any item is created, so every prefixed name in a top cover
            // list starts with "TopCover".
            if (topCover)
            {
                GroupName = "TopCover";
                // Placed here so the empty label item sits in the first row, ahead of the base
                // items.
                AddEmptyRule();
                caption = Localization.GetString("globalCaptionTopCoverPlate");
            }
            else
            {
                RowCount = 1;
            }

            
            CreateRuleParametersBASE(_ruleParameters, doc, lengthFormat, groupIdent, beamCache, typesFilter, ct, caption);


            // When the depth-by-core item is missing, FirstOrDefault returns null and the
            // resulting exception is caught, so the list is built without it.
            if (GLOBAL_STATE.IsWoodTool())
            {
                try
                {

                    _ruleParameters.FirstOrDefault(x => x.Name == GroupName+ "ruleDepthByCore").IsVisible = true;
                }
                catch
                {
                }
            }

      



            // This name has no GroupName prefix, matching the unprefixed lookup in
            // UpdateFromRuleParameters.
            RuleParameterExtended itemRotate90 = new RuleParameterExtended();
            itemRotate90.IsVisible = GLOBAL_SETTINGS.ROTATE90_TOP_BOTTOM_PLATE_VISIBLE;
            itemRotate90.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
            itemRotate90.Name = "ruleRotate90";
            itemRotate90.Caption = groupIdent + Localization.GetString("globalCaptionRotate90");
            itemRotate90.ValueString = Convert.ToString(Rotate90);
            itemRotate90.SetDataType(typeof(bool));
            _ruleParameters.Add(itemRotate90);

            RuleParameterExtended item = new RuleParameterExtended();
            item.Name = GroupName + "Top_Plate_N_Rule";
            item.Caption = groupIdent + Localization.GetString("globalCaptionTop_Plate_N");
            item.ValueString = Convert.ToString(Top_Plate_N);
            item.SetDataType(typeof(int));
            _ruleParameters.Add(item);


            // The cut type is shown only when extended ends are enabled and the list is not for a
            // top cover.
            _ruleParameters.Add(CreateCutTypeRule((extendEndsEnabled && !topCover), groupIdent, CutType));

            RuleParameterExtended itemRowCount = new RuleParameterExtended
            {
                Name = GroupName + "topPlateRowCountRule",
                Caption = groupIdent + Localization.GetString("globalCaptionTrimmerRowCount"),
                ValueString = Convert.ToString(RowCount)
            };
            itemRowCount.IsVisible = topCover;
            itemRowCount.SetDataType(typeof(int));
            _ruleParameters.Add(itemRowCount);


            // Both row items are shown only for a top cover; plates keep them hidden with their
            // current values.
            var itemBuildInPlaceRowNumber = RuleParameterExtended.CreateIntParameter(GroupName + "BuildInPlaceRowNumber",
                groupIdent + Localization.GetString("globalCaptionBuildInPlaceRowNumber"),
                BuildInPlaceRowNumber, true, null);

            itemBuildInPlaceRowNumber.IsVisible = topCover;
            itemBuildInPlaceRowNumber.ObjectDisplayName = "IntegerDataTemplateGreen";

            _ruleParameters.Add(itemBuildInPlaceRowNumber);


            // The item stores the inverse of the property: with DoNotRotateBySlope false it shows
            // True, and UpdateFromRuleParameters negates the value again when reading it back. It
            // is visible only for plates when the frame host type is not 0.
            RuleParameterExtended itemDoNotRotateBySlope = new RuleParameterExtended();
            itemDoNotRotateBySlope.IsVisible = !topCover && (int)GLOBAL_STATE.FRAME_HOST_TYPE !=0  ;
            itemDoNotRotateBySlope.Group = GroupName;
            itemDoNotRotateBySlope.Name = GroupName + ("ruleDoNotRotateBySlope");
            itemDoNotRotateBySlope.Caption = groupIdent + Localization.GetString("globalCaptionRotateBySlope");
            itemDoNotRotateBySlope.ValueString = Convert.ToString(!DoNotRotateBySlope);


            itemDoNotRotateBySlope.SetDataType(typeof(bool));
            _ruleParameters.Add(itemDoNotRotateBySlope);


          

            // Offset items exist only for plates; for a top cover the offset read-back finds
            // nothing and keeps the old values.
            if (!topCover)
            {
                CreateFrameEndOffsetRuleParameters();
            }



            _ruleParameters.Add(CreateExtendEndsParameter(GroupName, groupIdent, false));

            // Runs last because the row count handler looks up the build-in-place item, which must
            // already be in the list to be clamped and made read-only.
            DefaultFrameInfoWPF.RetriggerRuleParameter(_ruleParameters.FindParameter(GroupName + "ruleBeamType"));
            PropertyChangedMy(itemRowCount, null);


        }

        /// <summary>
        /// True for the StudType set by the default constructor.
        /// </summary>
        private bool IsTopStud()
        {
            return StudsType == StudType.TopStud;
        }


        /// <summary>
        /// Adds a hidden group item to RuleParameters and fills the nested list with two offsets
        /// and two flags. The second offset and both flags are shown only when the argument or
        /// OPEN_ALL_TREE is true. The nested list is appended to, not cleared, so a second call
        /// adds duplicates unless the list was replaced first. Any exception is swallowed, leaving
        /// a partly filled list.
        /// </summary>
        public void CreateFrameEndOffsetRuleParameters(bool recalculateByConnectionAngleIsVisible = false)
        {
            try
            {
                RuleParameterExtended rp = new RuleParameterExtended();
                rp.IsVisible = false;
                rp.ToolTipDescription = "Black";
                rp.Name = "frameEndOffsetParametersGroup";
                rp.Caption = Localization.GetString("globalCaptionFrameExtensionParametersTopBottom");
                rp.ValueObject = _frameEndOffsetParameters;
                RuleParameters.Add(rp);

                // Built as a length value through the stored document, so the offset is shown in
                // the document's length units.
                var offsetParameterFirst = new RuleParameterExtended(_doc, GroupName + "rpFrameHostEndOffset", Localization.GetString("globalCaptonOffset"),
   UnitType.UT_Length, AdditionalOffset.OffsetFirst, "", true, false, GroupName);
                offsetParameterFirst.ValidationCallback = Validator.ValidateDouble;
                _frameEndOffsetParameters.Add(offsetParameterFirst);






                RuleParameterExtended subitem = new RuleParameterExtended();
                subitem.IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE ;
                subitem.Group = GroupName;
                subitem.Name = GroupName + ("ruleRecalculateFrameHostEndOffsetByConnectionAngle");
                subitem.Caption = Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByConnectionSlope");
                subitem.ValueString = Convert.ToString(AdditionalOffset.RecalculateOffsetByConnectionAngle);

                subitem.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(subitem);


                var offsetParameterSecond = new RuleParameterExtended(_doc, GroupName + "rpFrameHostEndOffsetSecond",
                    Localization.GetString("globalCaptonOffset"),
   UnitType.UT_Length, AdditionalOffset.OffsetSecond, "", true, false, GroupName);
                offsetParameterSecond.IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE;
                offsetParameterSecond.ValidationCallback = Validator.ValidateDouble;


                _frameEndOffsetParameters.Add(offsetParameterSecond);


                RuleParameterExtended subitemWithBisecting = new RuleParameterExtended();
                subitemWithBisecting.IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE;
                subitemWithBisecting.Group = GroupName;
                subitemWithBisecting.Name = GroupName + ("ruleRecalculateFrameHostEndOffsetByBisectingAngle");
                subitemWithBisecting.Caption = Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByBisectionSlope");
                subitemWithBisecting.ValueString = Convert.ToString(AdditionalOffset.RecalculateOffsetByBisectionAngle);

                subitemWithBisecting.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(subitemWithBisecting);

            }
            catch
            {
            }
        }



        /// <summary>
        /// Offers one key/value pair per enum member, with the enum name as key and the
        /// plate-with-studs caption as text; the current value is chosen by name. The name has no
        /// GroupName prefix.
        /// </summary>
        public static RuleParameterExtended CreateCutTypeRule(bool newFormulasIsEnabled, string groupIdent, BridgingCutType cutType)
        {
            var itemCutType = new RuleParameterExtended();

            itemCutType.Name = "ruleCutType";
            itemCutType.Caption = groupIdent + FramingLocalizationUtils.GetString("globalCaptionCutType", "");

            foreach (BridgingCutType cutTypeEnum in Enum.GetValues(typeof(BridgingCutType)))
            {
                itemCutType.AddKeyValue(Enum.GetName(typeof(BridgingCutType), cutTypeEnum), cutTypeEnum.GetCutTypeCaption(BridgingCutTypeSubTypes.PlateWithStuds), "");
            }

            itemCutType.ValueString = Enum.GetName(typeof(BridgingCutType), cutType);
            itemCutType.SetDataType(typeof(string));
            itemCutType.ToolTipDescription = "Green";

            itemCutType.IsVisible = newFormulasIsEnabled;
            return itemCutType;
        }




        /// <summary>
        /// The base items are read first, then each item here by name, with the current property
        /// value passed as the second argument of every lookup.
        /// </summary>
        public void UpdateFromRuleParameters(Autodesk.Revit.DB.Document doc)
        {
            base.UpdateFromRuleParametersBASE(_ruleParameters, doc, false);


            Top_Plate_N = _ruleParameters.UpdateInt(GroupName + "Top_Plate_N_Rule", Top_Plate_N);
            BuildInPlaceRowNumber = _ruleParameters.UpdateInt(GroupName + "BuildInPlaceRowNumber", BuildInPlaceRowNumber);
            RowCount = _ruleParameters.UpdateInt(GroupName + "topPlateRowCountRule", RowCount);

            Rotate90 = _ruleParameters.UpdateBoolean("ruleRotate90", Rotate90);
            // Negated because the item shows "rotate by slope", the opposite of the property.
            DoNotRotateBySlope = !_ruleParameters.UpdateBoolean(GroupName + "ruleDoNotRotateBySlope", DoNotRotateBySlope);

            ExtendEnds = _ruleParameters.UpdateBoolean(GroupName + "rpExtendEnds", ExtendEnds);

            CutType = _ruleParameters.UpdateEnum<BridgingCutType>("ruleCutType", CutType);
 

            // Offsets are read last from the nested list rather than from the main rule list.
            UpdateFrameEndOffsetRuleParameters();
        }

        /// <summary>
        /// Senders other than RuleParameterExtended are ignored. For the row count item, a count of
        /// 0 makes the build-in-place row read-only, and any larger build-in-place value is lowered
        /// to the count. Every item change is then passed to the base handler with the document and
        /// the full list.
        /// </summary>
        public override void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RuleParameterExtended item = sender as RuleParameterExtended;


            if (item != null)
            {
                if (item.Name == GroupName + "topPlateRowCountRule")
                {
                    var rowCount = item.GetValueInteger(1);
                    _ruleParameters.SetReadOnlyForParameter(GroupName + "BuildInPlaceRowNumber", rowCount == 0);
                    SynchronizeWithRowCount(_ruleParameters.FindParameter(GroupName + "BuildInPlaceRowNumber"), rowCount);
                }

                PropertyChangedMy(item, _doc, RuleParameters);
            }
        }



        /// <summary>
        /// Only lowers the value and never raises it: with count 2 and a value of 3 the value
        /// becomes 2, and the tooltip becomes "maximum2;minimum0". A value of 2 or less is left as
        /// it is.
        /// </summary>
        private void SynchronizeWithRowCount(RuleParameterExtended rp, int count)
        {
            if (rp != null)
            {

         

                if (rp.GetValueInteger(1) > count)
                {
                    rp.ValueString = count.ToString();
                }

                rp.ToolTipDescription = $"maximum{count};minimum0";
            }
        }



        // Helper for not updateable ListView
        // Need empty rule for adding rule in first row.
        protected void AddEmptyRule()
        {
            // Typed as Label with a blank value, so it fills a row without holding a setting.
            var emptyRule = new RuleParameterExtended();
            emptyRule.Name = GroupName + "ruleEmpty";
            emptyRule.Caption = "";
            emptyRule.SetDataType(typeof(Label));
            emptyRule.ValueString = "  ";
            _ruleParameters.Add(emptyRule);
        }

        /// <summary>
        /// Each of the four values is looked up separately with First; a missing item throws, the
        /// exception is caught and only that field keeps its previous value. The offsets are
        /// converted from the document's length units, with the current offset as fallback.
        /// </summary>
        public void UpdateFrameEndOffsetRuleParameters()
        {
            try
            {
                _additionalOffset.OffsetFirst = _frameEndOffsetParameters.First(x => x.Name == GroupName + "rpFrameHostEndOffset")
                    .GetValueDoubleFromDoubleOfFractional(_doc, UnitType.UT_Length, _additionalOffset.OffsetFirst);
            }
            catch { }


            try
            {
                _additionalOffset.OffsetSecond = _frameEndOffsetParameters.First(x => x.Name == GroupName + "rpFrameHostEndOffsetSecond")
                    .GetValueDoubleFromDoubleOfFractional(_doc, UnitType.UT_Length, _additionalOffset.OffsetSecond);
            }
            catch { }


            try
            {
                _additionalOffset.RecalculateOffsetByConnectionAngle = _frameEndOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle").GetValueBoolean();
            }
            catch
            {

            }


            try
            {
                _additionalOffset.RecalculateOffsetByBisectionAngle = _frameEndOffsetParameters.First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle").GetValueBoolean();
            }
            catch
            {

            }
        }







    }

    /// <summary>
    /// Same layout as the plate class, but the plate count starts at 0; GroupName stays "Top Plate"
    /// until CreateRuleParameters is called with topCover set, which renames it.
    /// </summary>
    public class DefaultTopCover : TopPlateFrameInfoSingle
    {

        public DefaultTopCover()
            : base()
        {
            this.Top_Plate_N = 0;
        }


    }
}

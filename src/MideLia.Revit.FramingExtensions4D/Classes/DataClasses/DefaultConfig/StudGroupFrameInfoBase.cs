using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Settings of a group of studs of one kind (e.g. the top or the bottom plates): the member
    /// type (from CommonTypeInfoBase), the stud kind and whether the ends are extended. It builds
    /// and reads back the type rows of its settings grid; the rows are named GroupName + "ruleBeamType",
    /// "ruleWidth", "ruleDepth", "ruleDepthByCore", "ruleRotate180" (all in group GroupName).
    /// </summary>
    public class StudGroupFrameInfoBase : CommonTypeInfoBase
    {
        /// <summary>
        /// The rows CreateRuleParametersBASE last filled; UpdateFromRuleParameters reads them.
        /// </summary>
        [XmlIgnore]
        protected ObservableCollectionEx<RuleParameterExtended> _baseRuleParameters;

        public StudGroupFrameInfoBase()
        {
        }

        /// <summary>
        /// The settings of a framed host; the type is left to the caller.
        /// </summary>
        public StudGroupFrameInfoBase(TotalFrame frame) : this()
        {
            if (frame?.CommonWallFrameInfo != null)
            {
                UseCoreData = true;
            }
        }

        public StudType StudsType { get; set; }

        /// <summary>
        /// The members are lengthened to the ends of the host.
        /// </summary>
        public bool ExtendEnds { get; set; }

        /// <summary>
        /// The depth of the member is the width of the framed layer (wood).
        /// </summary>
        public bool UseCoreData { get; set; }

        /// <summary>
        /// Adds the type rows for this group to ruleParameters: the type list (types of the
        /// configuration type and material, caption beamTypeCaption or "Type"), width, depth,
        /// depth by core (hidden) and the 180 degree turn (where the tool allows it). Row changes
        /// go to PropertyChangedMy.
        /// </summary>
        public void CreateRuleParametersBASE(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc,
            string lengthFormat, string groupIdent, BeamTypesCahce beamCache, TypesFilter typesFilter,
            ConfigurationType ct, string beamTypeCaption = "")
        {
            _baseRuleParameters = ruleParameters;
            Doc = doc;
            ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);

            var mt = MaterialClass != 0 ? (StructuralMaterialType)MaterialClass : GLOBAL_STATE.GetCurrentStructuralMaterialType();
            var caption = string.IsNullOrEmpty(beamTypeCaption)
                ? FramingLocalizationUtils.GetString("globalCaptionType", "Type")
                : beamTypeCaption;
            var typeRule = new RuleParameterExtended
            {
                Group = GroupName,
                Name = GroupName + BeamTypeRuleUtils.BeamTypeKey,
                Caption = groupIdent + caption,
                ValueString = string.IsNullOrEmpty(TypeUID) ? DefaultSettingsUtilities.NoneKey : TypeUID
            };
            typeRule.SetDataType(typeof(string));
            DefaultSettingsUtilities.FillBeamTypes(doc, typesFilter, beamCache, mt, typeRule,
                GLOBAL_STATE.GetFamilyFilter(doc, ct), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct));
            if (!string.IsNullOrEmpty(TypeUID) && typeRule.KeyValues.All(x => x.Key != TypeUID))
            {
                typeRule.AddKeyValue(TypeUID, TypeFamilyName + ": " + TypeName);
            }
            ruleParameters.Add(typeRule);

            var symbol = BeamTypeRuleUtils.GetSymbol(doc, typeRule);
            var widthUnit = symbol != null ? FramingBeamUtils.GetBParameterUnitType(symbol) : UnitType.UT_Length;
            var depthUnit = symbol != null ? FramingBeamUtils.GetHParameterUnitType(symbol) : UnitType.UT_Length;
            ruleParameters.Add(new RuleParameterExtended(doc, GroupName + BeamTypeRuleUtils.WidthKey,
                groupIdent + FramingLocalizationUtils.GetString("ruleWidth", "Width"), widthUnit, Width, "", true, false, GroupName)
            { ValidationCallback = Validator.ValidateDoubleValuePossitive });
            ruleParameters.Add(new RuleParameterExtended(doc, GroupName + BeamTypeRuleUtils.DepthKey,
                groupIdent + FramingLocalizationUtils.GetString("ruleDepth", "Depth"), depthUnit, Depth, "", true, false, GroupName)
            { ValidationCallback = Validator.ValidateDoubleValuePossitive });

            var depthByCore = RuleParameterExtended.CreateBooleanParameter(GroupName + "ruleDepthByCore",
                groupIdent + FramingLocalizationUtils.GetString("globalCaptionDepthByCore", "Depth by core"), UseCoreData,
                GLOBAL_SETTINGS.OPEN_ALL_TREE);
            depthByCore.Group = GroupName;
            ruleParameters.Add(depthByCore);

            var rotate180 = RuleParameterExtended.CreateBooleanParameter(GroupName + "ruleRotate180",
                groupIdent + FramingLocalizationUtils.GetString("globalCaptionRotate180", "Rotate 180"), Rotate180,
                GLOBAL_SETTINGS.IsRotate180Visible());
            rotate180.Group = GroupName;
            ruleParameters.Add(rotate180);
        }

        /// <summary>
        /// Reads the type rows back: the type (its names from the document), width, depth, depth
        /// by core and the 180 degree turn; with readRotate90 also GroupName + "ruleRotate90".
        /// Rows that are missing or don't parse leave their value.
        /// </summary>
        public void UpdateFromRuleParametersBASE(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc, bool readRotate90)
        {
            if (ruleParameters == null)
            {
                return;
            }
            Doc = doc;
            try
            {
                var typeRule = ruleParameters.FindParameter(GroupName + BeamTypeRuleUtils.BeamTypeKey);
                if (typeRule != null)
                {
                    TypeUID = typeRule.ValueString;
                    UpdateTypeInfo(doc);
                }
                var symbol = BeamTypeRuleUtils.GetSymbol(doc, typeRule);
                var widthUnit = symbol != null ? FramingBeamUtils.GetBParameterUnitType(symbol) : UnitType.UT_Length;
                var depthUnit = symbol != null ? FramingBeamUtils.GetHParameterUnitType(symbol) : UnitType.UT_Length;
                var width = ruleParameters.FindParameter(GroupName + BeamTypeRuleUtils.WidthKey);
                if (width != null)
                {
                    Width = width.GetValueDoubleFromDoubleOfFractional(doc, widthUnit, Width);
                }
                var depth = ruleParameters.FindParameter(GroupName + BeamTypeRuleUtils.DepthKey);
                if (depth != null)
                {
                    Depth = depth.GetValueDoubleFromDoubleOfFractional(doc, depthUnit, Depth);
                }
            }
            catch
            {
                // The type rows stay as they were.
            }
            UseCoreData = ruleParameters.UpdateBoolean(GroupName + "ruleDepthByCore", UseCoreData);
            Rotate180 = ruleParameters.UpdateBoolean(GroupName + "ruleRotate180", Rotate180);
            if (readRotate90)
            {
                Rotate90 = ruleParameters.UpdateBoolean(GroupName + "ruleRotate90", Rotate90);
            }
        }

        /// <summary>
        /// Reads back the rows last built by CreateRuleParametersBASE.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            UpdateFromRuleParametersBASE(_baseRuleParameters, doc, true);
        }

        /// <summary>
        /// The row GroupName + "rpExtendEnds" of ExtendEnds.
        /// </summary>
        public RuleParameterExtended CreateExtendEndsParameter(string groupName, string groupIdent, bool readOnly)
        {
            var rule = RuleParameterExtended.CreateBooleanParameter(groupName + "rpExtendEnds",
                groupIdent + FramingLocalizationUtils.GetString("globalCaptionExtendEnds", "Extend ends"), ExtendEnds,
                true, null, readOnly);
            rule.Group = groupName;
            return rule;
        }

        /// <summary>
        /// Called for every change of a row of the group.
        /// </summary>
        public virtual void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended rp)
            {
                PropertyChangedMy(rp, Doc, _baseRuleParameters);
            }
        }

        /// <summary>
        /// Keeps the width and depth rows in step with the chosen type.
        /// </summary>
        public void PropertyChangedMy(RuleParameterExtended rp, Document doc, ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            try
            {
                if (BeamTypeRuleUtils.IsBeamTypeValueChange(rp, null, out var typeRule))
                {
                    BeamTypeRuleUtils.UpdateDimensionsFromType(doc, typeRule, ruleParameters);
                }
            }
            catch
            {
                // A type that can't be read leaves the size rows.
            }
        }
    }
}

/*
 * A configuration tab for the braces of a frame, or for its corner braces. The constructor settles
 * the group name and stores it back into the settings. CreateRuleParameters then calls Init, which
 * replaces the row list, and adds one row per setting. UpdateFromRuleParameters finds each row by
 * the name it was created with and writes its value back into the same settings object. A row name
 * changed in one method but not the other is silently skipped on reading, so the setting keeps its
 * old value.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Beams;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The tab of the braces of a frame (or of its corner braces): whether braces are inserted,
    /// their member type, side, offsets, angle range, cut and placement. The rows are built from
    /// the bracing settings and written back to them by UpdateFromRuleParameters.
    /// </summary>
    public class BracingInfoVM : ComponentWithTypeVM
    {
        /// <summary>
        /// The settings the rows are built from; UpdateFromRuleParameters writes straight into this
        /// object.
        /// </summary>
        private readonly BracingInfo _info;
        /// <summary>
        /// Used only to build the cut type row.
        /// </summary>
        private readonly bool _enableFormulas;

        public BracingInfoVM(BracingInfo info, TypesFilter typesFilter, ConfigurationType ct, bool enableFormulas)
            : base(typesFilter)
        {
            _info = info;
            this.ct = ct;
            _enableFormulas = enableFormulas;
            // An empty group name gets a default that depends on the brace kind. It is written
            // into the settings so later builds of this tab reuse it.
            if (string.IsNullOrEmpty(_info.GroupName))
            {
                _info.GroupName = _info.IsCornerBrace ? "CornerBrace" : "Brace";
            }
            GroupName = _info.GroupName;
            StudsType = _info.StudsType;
            TAG = _info.TAG;
            DisplayName = _info.IsCornerBrace
                ? FramingLocalizationUtils.GetString("globalCaptionCornerBrace", "Corner brace")
                : FramingLocalizationUtils.GetString("globalCaptionBrace", "Brace");
        }

        /// <summary>
        /// Builds the rows from the bracing settings; lengths and angles are in the document's units.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            // Init resets doc, ct, GlobalBeams and the row list, so it has to run before any row
            // is added; rows added earlier would be lost with the old list.
            Init(doc, beamCache, ct);
            // Taken again from the settings so every row built below carries the settings' group
            // name.
            GroupName = _info.GroupName;
            // A stored MaterialClass of 0 means none was chosen, and the current tool's material
            // is used; any other value is cast to the enum.
            var mt = _info.MaterialClass != 0 ? (StructuralMaterialType)_info.MaterialClass : GLOBAL_STATE.GetCurrentStructuralMaterialType();

            // The main switch has no GroupIdent, so it is not indented like the rows that follow.
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleInsertBraces",
                FramingLocalizationUtils.GetString("globalCaptionInsertBraces", "Insert braces"), _info.InsertBraces));
            // The type rows are built with this tab's cache, filter, configuration type and
            // material; NoggingTypeRules.Read reads them back in UpdateFromRuleParameters.
            NoggingTypeRules.Add(_ruleParameters, _info, doc, GlobalBeams, _typesFilter, ct, mt, GroupIdent, null);

            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleExternalSide",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionExternalSide", "External side"), _info.ExternalSide));
            // The stored key is the enum member's name, which UpdateEnum turns back into the
            // value.
            _ruleParameters.Add(EnumRule("ruleAddToSide", "globalCaptionAddToSide", "Place", typeof(BraceAddPossiton), _info.AddToSide));
            _ruleParameters.Add(ValueRule(doc, "ruleVerticalOffset", "globalCaptionVerticalOffset", "Vertical offset", UnitType.UT_Length, _info.VerticalOffset, true));
            _ruleParameters.Add(ValueRule(doc, "ruleHorizontalOffset", "globalCaptionHorizontalOffset", "Horizontal offset", UnitType.UT_Length, _info.HorizontalOffset, true));
            _ruleParameters.Add(ValueRule(doc, "ruleMaxSearchDistance", "globalCaptionMaxSearchDistance", "Search distance", UnitType.UT_Length, _info.MaxSearchDistance, true));
            // Angles use UT_Angle and are shown in the document's angle units.
            _ruleParameters.Add(ValueRule(doc, "ruleMinimumAngle", "globalCaptionMinimumAngle", "Minimum angle", UnitType.UT_Angle, _info.MinimumAngle, true));
            _ruleParameters.Add(ValueRule(doc, "ruleMaximumAngle", "globalCaptionMaximumAngle", "Maximum angle", UnitType.UT_Angle, _info.MaximumAngle, true));
            // This row is always built but shown only for corner braces, so the update still reads
            // it back for plain braces.
            _ruleParameters.Add(ValueRule(doc, "ruleCornerBraceSlope", "globalCaptionCornerBraceSlope", "Corner brace slope", UnitType.UT_Angle,
                _info.CornerBraceSlope, _info.IsCornerBrace));
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleCutTopBottomPlates",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionCutTopBottomPlates", "Cut top and bottom plates"), _info.CutTopBottomPlates));
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleBuildInPlace",
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionBuildInPlace", "Build in place"), _info.BuildInPlace));
            _ruleParameters.Add(TopPlateFrameInfoSingle.CreateCutTypeRule(_enableFormulas, GroupIdent, _info.CutType));
        }

        /// <summary>
        /// Writes the rows back to the bracing settings; missing rows keep their value.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            // Each read passes the current value, which is kept when the row is not found.
            _info.InsertBraces = _ruleParameters.UpdateBoolean("ruleInsertBraces", _info.InsertBraces);
            NoggingTypeRules.Read(_ruleParameters, _info, doc);
            _info.ExternalSide = _ruleParameters.UpdateBoolean("ruleExternalSide", _info.ExternalSide);
            _info.AddToSide = _ruleParameters.UpdateEnum("ruleAddToSide", _info.AddToSide);
            _info.VerticalOffset = _ruleParameters.UpdateDoubleLength("ruleVerticalOffset", doc, _info.VerticalOffset);
            _info.HorizontalOffset = _ruleParameters.UpdateDoubleLength("ruleHorizontalOffset", doc, _info.HorizontalOffset);
            _info.MaxSearchDistance = _ruleParameters.UpdateDoubleLength("ruleMaxSearchDistance", doc, _info.MaxSearchDistance);
            _info.MinimumAngle = _ruleParameters.UpdateDoubleAngle("ruleMinimumAngle", doc, _info.MinimumAngle);
            _info.MaximumAngle = _ruleParameters.UpdateDoubleAngle("ruleMaximumAngle", doc, _info.MaximumAngle);
            // Read even when the row is hidden, so a plain brace writes back the value it was
            // built with.
            _info.CornerBraceSlope = _ruleParameters.UpdateDoubleAngle("ruleCornerBraceSlope", doc, _info.CornerBraceSlope);
            _info.CutTopBottomPlates = _ruleParameters.UpdateBoolean("ruleCutTopBottomPlates", _info.CutTopBottomPlates);
            _info.BuildInPlace = _ruleParameters.UpdateBoolean("ruleBuildInPlace", _info.BuildInPlace);
            _info.CutType = _ruleParameters.UpdateEnum("ruleCutType", _info.CutType);
        }

        /// <summary>
        /// Builds a choice row whose keys are the enum member names and whose captions are
        /// localized texts.
        /// </summary>
        private RuleParameterExtended EnumRule(string name, string captionKey, string caption, Type enumType, object value)
        {
            var rule = new RuleParameterExtended
            {
                Name = name,
                Group = GroupName,
                Caption = GroupIdent + FramingLocalizationUtils.GetString(captionKey, caption)
            };
            foreach (var item in Enum.GetValues(enumType))
            {
                rule.AddKeyValue(Enum.GetName(enumType, item),
                    MideLia.Revit.FramingExtensions4D.Forms.MarkupExtensions.MultilangEnumerationConv.GetMultilanguageString(item), "");
            }
            // The value is set after the choices are added, so it names one of the keys;
            // Enum.GetName gives null for a value that is not a defined member.
            rule.ValueString = Enum.GetName(enumType, value);
            rule.SetDataType(typeof(string));
            return rule;
        }

        /// <summary>
        /// Builds a length or angle row in the document's units. It uses ValidateDouble, whereas
        /// the base's width and depth rows use ValidateDoubleValuePossitive.
        /// </summary>
        private RuleParameterExtended ValueRule(Document doc, string name, string captionKey, string caption, UnitType unitType,
            double value, bool isVisible)
        {
            var rule = new RuleParameterExtended(doc, name, GroupIdent + FramingLocalizationUtils.GetString(captionKey, caption),
                unitType, value, "", true, false, GroupName)
            {
                ValidationCallback = Validator.ValidateDouble
            };
            // Hidden rows still exist in the list, so their values still round-trip through
            // UpdateFromRuleParameters.
            rule.IsVisible = isVisible;
            return rule;
        }
    }
}

/*
 * Builds the member-type rows of one nogging-like settings group and reads them back into that
 * group's type info. Add appends a type row filled with beam types from the document, then width
 * and depth length rows whose units follow the chosen type's symbol. It also appends an optional
 * depth-by-core switch and a rotate-180 switch, each named by the group name plus a key. Read
 * looks up the same names, sets the type first so the symbol and units match the new choice, and
 * leaves values without a row as they were.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The member type rows of a nogging-like tab (type, width, depth, depth by core, turn by 180
    /// degrees), named GroupName + key like the other type tabs, and their read back into the
    /// type settings; the depth-by-core row is read by the tab that owns the value.
    /// </summary>
    public static class NoggingTypeRules
    {
        /// <summary>
        /// Added to the group name: the depth-by-core row (made only when a value is given to Add).
        /// </summary>
        public const string DepthByCoreKey = "ruleDepthByCore";

        public static void Add(ObservableCollectionEx<RuleParameterExtended> parameters, CommonTypeInfoBase info, Document doc,
            BeamTypesCahce beamCache, TypesFilter typesFilter, ConfigurationType ct, StructuralMaterialType mt, string groupIdent,
            bool? useCoreData)
        {
            // The group name is both the prefix of every row name and the row group, so Read can
            // find each row again by name alone.
            var groupName = info.GroupName;
            var typeRule = new RuleParameterExtended
            {
                Group = groupName,
                Name = groupName + BeamTypeRuleUtils.BeamTypeKey,
                Caption = groupIdent + FramingLocalizationUtils.GetString("globalCaptionType", "Type"),
                ValueString = string.IsNullOrEmpty(info.TypeUID) ? DefaultSettingsUtilities.NoneKey : info.TypeUID
            };
            typeRule.SetDataType(typeof(string));
            // Fills the type row's choices with the beam types that pass the material and the
            // family filter of the configuration type.
            DefaultSettingsUtilities.FillBeamTypes(doc, typesFilter, beamCache, mt, typeRule,
                GLOBAL_STATE.GetFamilyFilter(doc, ct), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct));
            // A stored type that the filters left out, for example one outside the family filter,
            // is added as an extra "family: type" choice so the saved selection still shows.
            if (!string.IsNullOrEmpty(info.TypeUID) && typeRule.KeyValues.All(x => x.Key != info.TypeUID))
            {
                typeRule.AddKeyValue(info.TypeUID, info.TypeFamilyName + ": " + info.TypeName);
            }
            parameters.Add(typeRule);

            // The symbol comes from the type row's current value; without one, width and depth
            // fall back to plain length units.
            var symbol = BeamTypeRuleUtils.GetSymbol(doc, typeRule);
            var widthUnit = symbol != null ? FramingBeamUtils.GetBParameterUnitType(symbol) : UnitType.UT_Length;
            var depthUnit = symbol != null ? FramingBeamUtils.GetHParameterUnitType(symbol) : UnitType.UT_Length;
            parameters.Add(new RuleParameterExtended(doc, groupName + BeamTypeRuleUtils.WidthKey,
                groupIdent + FramingLocalizationUtils.GetString("ruleWidth", "Width"), widthUnit, info.Width, "", true, false, groupName)
            { ValidationCallback = Validator.ValidateDoubleValuePossitive });
            parameters.Add(new RuleParameterExtended(doc, groupName + BeamTypeRuleUtils.DepthKey,
                groupIdent + FramingLocalizationUtils.GetString("ruleDepth", "Depth"), depthUnit, info.Depth, "", true, false, groupName)
            { ValidationCallback = Validator.ValidateDoubleValuePossitive });

            // A null useCoreData adds no depth-by-core row at all; only the caller decides whether
            // the group has that option.
            if (useCoreData.HasValue)
            {
                var depthByCore = RuleParameterExtended.CreateBooleanParameter(groupName + DepthByCoreKey,
                    groupIdent + FramingLocalizationUtils.GetString("globalCaptionDepthByCore", "Depth by core"), useCoreData.Value,
                    GLOBAL_STATE.IsWoodTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE);
                depthByCore.Group = groupName;
                parameters.Add(depthByCore);
            }

            // The row is visible when rotation is globally shown or the material is steel, so
            // steel groups always offer it.
            var rotate180 = RuleParameterExtended.CreateBooleanParameter(groupName + "ruleRotate180",
                groupIdent + FramingLocalizationUtils.GetString("globalCaptionRotate180", "Rotate 180"), info.Rotate180,
                GLOBAL_SETTINGS.IsRotate180Visible() || mt == StructuralMaterialType.Steel);
            rotate180.Group = groupName;
            parameters.Add(rotate180);
        }

        /// <summary>
        /// Rows that are missing or don't parse leave their value.
        /// </summary>
        public static void Read(ObservableCollectionEx<RuleParameterExtended> parameters, CommonTypeInfoBase info, Document doc)
        {
            var groupName = info.GroupName;
            try
            {
                // The type is read before the sizes because the symbol looked up next, and so the
                // width and depth units, depend on the new type.
                var typeRule = parameters.FindParameter(groupName + BeamTypeRuleUtils.BeamTypeKey);
                if (typeRule != null)
                {
                    info.TypeUID = typeRule.ValueString;
                    info.UpdateTypeInfo(doc);
                }
                var symbol = BeamTypeRuleUtils.GetSymbol(doc, typeRule);
                var widthUnit = symbol != null ? FramingBeamUtils.GetBParameterUnitType(symbol) : UnitType.UT_Length;
                var depthUnit = symbol != null ? FramingBeamUtils.GetHParameterUnitType(symbol) : UnitType.UT_Length;
                var width = parameters.FindParameter(groupName + BeamTypeRuleUtils.WidthKey);
                if (width != null)
                {
                    // The current width is passed along, so the value it falls back to is the
                    // existing one.
                    info.Width = width.GetValueDoubleFromDoubleOfFractional(doc, widthUnit, info.Width);
                }
                var depth = parameters.FindParameter(groupName + BeamTypeRuleUtils.DepthKey);
                if (depth != null)
                {
                    info.Depth = depth.GetValueDoubleFromDoubleOfFractional(doc, depthUnit, info.Depth);
                }
            }
            catch
            {
                // The type rows stay as they were.
            }
            // Read outside the try block, so the rotate flag is still taken when reading the type
            // rows throws.
            info.Rotate180 = parameters.UpdateBoolean(groupName + "ruleRotate180", info.Rotate180);
        }
    }
}

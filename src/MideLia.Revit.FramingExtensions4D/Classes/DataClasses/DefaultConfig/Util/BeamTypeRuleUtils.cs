using System.ComponentModel;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    /// <summary>
    /// The rows of a member type in a settings grid are named PREFIX + "ruleBeamType" + SUFFIX,
    /// PREFIX + "ruleWidth" + SUFFIX and PREFIX + "ruleDepth" + SUFFIX (the prefix is the group,
    /// the suffix the layer number or empty). When the type row changes, the width and depth rows
    /// show the size of the chosen type.
    /// </summary>
    public static class BeamTypeRuleUtils
    {
        public const string BeamTypeKey = "ruleBeamType";
        public const string WidthKey = "ruleWidth";
        public const string DepthKey = "ruleDepth";

        /// <summary>
        /// The type the row's value (a UniqueId) names in the document, or null.
        /// </summary>
        public static FamilySymbol GetSymbol(Document doc, RuleParameterExtended typeRule)
        {
            if (doc == null || typeRule == null || string.IsNullOrWhiteSpace(typeRule.ValueString))
            {
                return null;
            }
            try
            {
                return doc.GetElement(typeRule.ValueString) as FamilySymbol;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// True when the change is one of the value of a type row (a null event counts, it is used
        /// to replay a row).
        /// </summary>
        public static bool IsBeamTypeValueChange(object sender, PropertyChangedEventArgs e, out RuleParameterExtended typeRule)
        {
            typeRule = sender as RuleParameterExtended;
            if (typeRule?.Name == null || !typeRule.Name.Contains(BeamTypeKey))
            {
                return false;
            }
            return e == null || string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(RuleParameterExtended.ValueString);
        }

        /// <summary>
        /// Writes the size of the type chosen in typeRule into its width and depth rows of
        /// parameters. Returns the type, or null when none is chosen (the rows then stay).
        /// </summary>
        public static FamilySymbol UpdateDimensionsFromType(Document doc, RuleParameterExtended typeRule,
            ObservableCollectionEx<RuleParameterExtended> parameters)
        {
            var symbol = GetSymbol(doc, typeRule);
            if (symbol == null || parameters == null)
            {
                return symbol;
            }
            var index = typeRule.Name.IndexOf(BeamTypeKey, System.StringComparison.Ordinal);
            var prefix = typeRule.Name.Substring(0, index);
            var suffix = typeRule.Name.Substring(index + BeamTypeKey.Length);

            var width = parameters.FindParameter(prefix + WidthKey + suffix);
            width?.SetValueDouble(doc, FramingBeamUtils.GetBParameterUnitType(symbol), FramingBeamUtils.GetB(symbol), true);
            var depth = parameters.FindParameter(prefix + DepthKey + suffix);
            depth?.SetValueDouble(doc, FramingBeamUtils.GetHParameterUnitType(symbol), FramingBeamUtils.GetH(symbol), true);
            return symbol;
        }
    }
}

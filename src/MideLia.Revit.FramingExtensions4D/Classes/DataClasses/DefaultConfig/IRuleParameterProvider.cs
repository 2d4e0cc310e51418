/*
 * Contract for objects that add their values to a RuleParameterSet and read them back from one.
 */
using MideLia.Revit.Extentions.Common.Serializations.RuleParameters;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public interface IRuleParameterProvider
    {
        /// <summary>
        /// The set is passed by ref, so an implementation may replace it as well as add to it.
        /// </summary>
        void AddRuleParameters(ref RuleParameterSet ruleParameterSet, Document doc, string lengthFormat, string groupIdent);
        void UpdateFromRuleParameters(Document doc, RuleParameterSet rezultParameters);
    }
}

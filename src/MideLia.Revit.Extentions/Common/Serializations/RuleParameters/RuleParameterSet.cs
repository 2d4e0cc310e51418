using System.Collections.Generic;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// The rule parameters a settings provider writes its settings into and reads them back from
    /// (see IRuleParameterProvider): an ordered list of rule parameters.
    /// </summary>
    public class RuleParameterSet : List<RuleParameterExtended>
    {
    }
}

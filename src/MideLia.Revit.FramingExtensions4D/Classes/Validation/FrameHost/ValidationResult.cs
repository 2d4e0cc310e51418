using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
    /// <summary>
    /// The outcome of the checks run on a host before it is framed: the problems found, one line
    /// each. The host may be framed when none was found.
    /// </summary>
    public class ValidationResult
    {
        public List<IValidationResultBase> Results { get; } = new List<IValidationResultBase>();

        public bool IsValid => !Results.Any();

        public void Add(IValidationResultBase result)
        {
            if (result != null)
            {
                Results.Add(result);
            }
        }
    }
}

/*
 * Exposes a settable, string-keyed dictionary of extra setting values.
 */
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public interface IAdditionalSettings
    {
        Dictionary<string, object> AdditionalSettings { get; set; }
    }
}

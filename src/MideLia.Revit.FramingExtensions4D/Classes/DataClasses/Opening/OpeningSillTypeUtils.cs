using System;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The sill types offered in the opening settings.
    /// </summary>
    public static class OpeningSillTypeUtils
    {
        public static IEnumerable<OpeningSillType> GetOpeningSillTypes()
        {
            return Enum.GetValues(typeof(OpeningSillType)).Cast<OpeningSillType>();
        }

        /// <summary>
        /// Every defined sill type may be chosen (values read from old files that are no member
        /// are not offered).
        /// </summary>
        public static bool IsConfigurationAllowed(OpeningSillType sillType)
        {
            return Enum.IsDefined(typeof(OpeningSillType), sillType);
        }
    }
}

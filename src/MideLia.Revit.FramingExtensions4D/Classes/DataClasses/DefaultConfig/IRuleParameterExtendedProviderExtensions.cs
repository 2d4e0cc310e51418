using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Helpers of the rule parameter providers (the tabs of the configuration window).
    /// </summary>
    public static class IRuleParameterExtendedProviderExtensions
    {
        /// <summary>
        /// Every object of type T the provider holds, directly or deeper in the add-in's own
        /// objects and lists it holds (each object once): the type settings a missing-types report
        /// entry can be matched with.
        /// </summary>
        public static List<T> FindPropertiesOfTypeFramingMissingTypesReport<T>(this IRuleParameterExtendedProvider provider) where T : class
        {
            var found = new List<T>();
            Collect(provider, found, new HashSet<object>());
            return found;
        }

        private static void Collect<T>(object value, List<T> found, HashSet<object> visited) where T : class
        {
            if (value == null || value is string || !visited.Add(value))
            {
                return;
            }
            if (value is T typed)
            {
                found.Add(typed);
            }
            if (value is IEnumerable items)
            {
                foreach (var item in items)
                {
                    Collect(item, found, visited);
                }
                return;
            }
            var type = value.GetType();
            if (type.Namespace == null || !type.Namespace.StartsWith("MideLia"))
            {
                return;
            }
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                         .Where(x => x.CanRead && x.GetIndexParameters().Length == 0 && !x.PropertyType.IsValueType))
            {
                object propertyValue;
                try
                {
                    propertyValue = property.GetValue(value);
                }
                catch
                {
                    continue;
                }
                Collect(propertyValue, found, visited);
            }
        }
    }
}

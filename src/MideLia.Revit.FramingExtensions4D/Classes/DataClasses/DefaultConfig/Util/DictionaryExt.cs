/*
 * Adds a way to delete every dictionary entry whose key and value match a condition, in place.
 */
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    public static class DictionaryExt
    {
        /// <summary>
        /// Keys are copied and matches collected before any removal, so the dictionary is never
        /// changed while being enumerated.
        /// </summary>
        public static void RemoveAll<K, V>(this System.Collections.Generic.IDictionary<K, V> dict, System.Func<K, V, bool> predicate) =>
            dict.Keys.ToArray().Where(key => predicate(key, dict[key])).ToList().ForEach(d => dict.Remove(d));
    }
}

using System;
using System.Collections.Generic;

namespace MideLia.CollectionExtensions
{
    /// <summary>
    /// Extension methods on sequences. The "Ext" suffix keeps them apart from the framework's
    /// own methods of similar names.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs action on every item, in order. A null sequence does nothing.
        /// </summary>
        public static void ForEachExt<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null)
            {
                return;
            }

            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// A sequence holding only item.
        /// </summary>
        public static IEnumerable<T> OfOneExt<T>(this T item)
        {
            yield return item;
        }

        /// <summary>
        /// Items whose key was not seen before, in their first order; e.g. elements distinct by id.
        /// </summary>
        public static IEnumerable<T> DistinctByExt<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            foreach (var item in source)
            {
                if (seen.Add(keySelector(item)))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// The items as a HashSet (duplicates dropped).
        /// </summary>
        public static HashSet<T> ToHashSetExt<T>(this IEnumerable<T> source)
        {
            return new HashSet<T>(source);
        }
    }
}

using System.Collections;

namespace MideLia.Utilities
{
    /// <summary>
    /// Helpers for collections of any kind.
    /// </summary>
    public static class CollectionUtils
    {
        /// <summary>
        /// True when list is null or holds no item.
        /// </summary>
        public static bool IsNullOrEmptyIList(this IEnumerable list)
        {
            if (list == null)
            {
                return true;
            }

            if (list is ICollection collection)
            {
                return collection.Count == 0;
            }

            var enumerator = list.GetEnumerator();
            return !enumerator.MoveNext();
        }
    }
}

// Stands in for Castle.Core's Castle.Core.Internal.CollectionExtensions (3.x): the one helper the add-in calls.
using System;
using System.Collections.Generic;

namespace Castle.Core.Internal
{
    public static class CollectionExtensions
    {
        /// <summary>Runs action on each item, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }
    }
}

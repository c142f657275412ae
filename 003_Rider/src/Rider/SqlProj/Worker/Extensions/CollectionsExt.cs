/*
 * Adds each item in enumeration order with one Add call per item, so duplicates follow the target
 * collection's own Add rules.
 */
#nullable enable

using System.Collections.Generic;

namespace Rider.Sqlproj.Worker.Extensions
{
    public static class CollectionsExt
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}

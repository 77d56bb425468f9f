/*
 * Adds LINQ-style helpers: one keeps the first item of each key group, the other reports a
 * sequence's declared element type. A third adds a sequence to an observable collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObjectExtensions
{
    public static class ExtendIEnumerable
    {
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> property)
        {
            return items.GroupBy(property).Select(x => x.First());
        }

        public static Type GetEnumeratedType<T>(this IEnumerable<T> e) => typeof(T);

        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}

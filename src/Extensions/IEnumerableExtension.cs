/*
 * Collection helpers for key-based comparisons. Remove copies the sequence into a list and drops
 * the matching items. Contains, Distinct, Intersect and Except run the LINQ operators with a
 * KeyEqualityComparer built from the key selector, so items are equal when their extracted keys
 * are equal; a key that is an IEnumerable<object> compares element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharp.Library.Comparer;

namespace CSharp.Library.Extensions
{
    public static class IEnumerableExtension
    {
        public static IEnumerable<T> Remove<T>(this IEnumerable<T> items, Func<T, bool> match)
        {
            // ToList copies the items, so the source is left unchanged and the result is already
            // evaluated.
            var list = items.ToList();
            for (var i = 0; i < list.Count(); i++)
            {
                if (match(list[i]))
                {
                    list.RemoveAt(i);
                    // Step back after RemoveAt so the item that shifted into index i is also
                    // tested; for example, in [a, a] with both matching, both are removed.
                    i--;
                }
            }
            return list.AsEnumerable();
        }
        
        public static bool Contains<T>(this IEnumerable<T> list, T item, Func<T, object> keyExtractor)
        {
            return list.Contains(item, new KeyEqualityComparer<T>(keyExtractor));
        }

        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> list, Func<T, object> keyExtractor)
        {
            return list.Distinct(new KeyEqualityComparer<T>(keyExtractor));
        }

        public static IEnumerable<T> Intersect<T>(this IEnumerable<T> list, IEnumerable<T> items, Func<T, object> keyExtractor)
        {
            return list.Intersect(items, new KeyEqualityComparer<T>(keyExtractor));
        }

        public static IEnumerable<T> Except<T>(this IEnumerable<T> list, IEnumerable<T> items, Func<T, object> keyExtractor)
        {
            return list.Except(items, new KeyEqualityComparer<T>(keyExtractor));
        }
    }
}

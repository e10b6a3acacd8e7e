using System;
using System.Collections.Generic;
using System.Linq;

namespace CSharp.Library.Comparer
{
    /// <summary>
    /// Equality is taken from the comparer delegate when one is given, otherwise from the extracted
    /// key. At least one of the two must be non-null, or Equals throws. Hashing never uses the
    /// comparer delegate.
    /// </summary>
    public class KeyEqualityComparer<T> : IEqualityComparer<T>
    {
        /// <summary>
        /// A delegate method to perform a custom equals check.
        /// </summary>
        private readonly Func<T, T, bool> comparer;

        /// <summary>
        /// A delegate method to get a key from T.
        /// </summary>
        private readonly Func<T, object> keyExtractor;

        /// <summary>
        /// Create a <c>KeyEqualityComparer</c> with key comparison.
        /// </summary>
        /// <param name="keyExtractor">A delegate that extracts a unique key from T.</param>
        public KeyEqualityComparer(Func<T, object> keyExtractor) : this(keyExtractor, null)
        {
        }

        /// <summary>
        /// Create a <c>KeyEqualityComparer</c> with custom comparison.
        /// </summary>
        /// <param name="comparer">A delegate that performs an equality comparison.</param>
        public KeyEqualityComparer(Func<T, T, bool> comparer) : this(null, comparer)
        {
        }

        /// <summary>
        /// Create a <c>KeyEqualityComparer</c> with key and custom comparison.
        /// </summary>
        /// <param name="keyExtractor">A delegate that extracts a unique key from T.</param>
        /// <param name="comparer">A delegate that performs an equality comparison.</param>
        public KeyEqualityComparer(Func<T, object> keyExtractor, Func<T, T, bool> comparer)
        {
            this.keyExtractor = keyExtractor;
            this.comparer = comparer;
        }

        /// <summary>
        /// Check for equality of two items.
        /// </summary>
        public bool Equals(T x, T y)
        {
            if (this.comparer != null)
            {
                return this.comparer(x, y);
            }
            // Only keys typed as IEnumerable<object> count as sequences. A string or an int[] is
            // not one, so it goes through object.Equals; an int[] is then compared by reference.
            var xKey = this.keyExtractor(x);

            if (xKey is IEnumerable<object>)
            {
                // The key of y must also be a sequence, or the cast or SequenceEqual throws. Items
                // are compared in order.
                return ((IEnumerable<object>)xKey).SequenceEqual((IEnumerable<object>)this.keyExtractor(y));
            }

            return object.Equals(xKey, this.keyExtractor(y));
        }

        /// <summary>
        /// Generate a hash for an item using the key, to determine buckets for items.
        /// </summary>
        public int GetHashCode(T obj)
        {
            // With only a comparer, items it calls equal must also give the same lowercased
            // ToString. Otherwise hash-based LINQ never asks the comparer.
            if (this.keyExtractor == null)
            {
                // fallback back to ToString().ToLower().GetHashCode()
                // could be problematic if ToString doesn't expose all properties
                return obj.ToString().ToLower().GetHashCode();
            }

            var objKey = this.keyExtractor(obj);
            if (objKey is IEnumerable<object>)
            {
                // XOR ignores order, so equal sequences always hash alike. {1,2} and {2,1}
                // collide, which is allowed. A null item throws here.
                return ((IEnumerable<object>)objKey).Aggregate(0, (hash, item) => hash ^ item.GetHashCode());
            }

            // A null key hashes to 0, which matches object.Equals treating two null keys as equal.
            return objKey == null ? 0 : objKey.GetHashCode();
        }
    }
}

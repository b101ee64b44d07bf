/*
 * Extension helpers for dictionaries: GetRange looks up a sequence of keys and lazily yields the
 * values it finds, and Merge combines two key/value sequences into a new Dictionary in which later
 * pairs win.
 */
namespace System.Collections.Generic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class DictionaryExtensions
    {
        public static IEnumerable<TValue> GetRange<TKey, TValue>(this IDictionary<TKey, TValue> source, IEnumerable<TKey> keys)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (keys == null)
            {
                throw new ArgumentNullException("keys");
            }

            // Arguments are checked outside the iterator, so a null throws when GetRange is called
            // rather than when the result is first enumerated.
            return GetRangeImpl(source, keys);
        }

        private static IEnumerable<TValue> GetRangeImpl<TKey, TValue>(IDictionary<TKey, TValue> source, IEnumerable<TKey> keys)
        {
            // Keys missing from source are skipped, values come out in key order, and a repeated
            // key yields its value again; each enumeration of the result repeats the lookups.
            // Example: {a:1, b:2} with keys [b, x, a] yields 2, then 1.
            foreach (var key in keys)
            {
                TValue value;
                if (source.TryGetValue(key, out value))
                {
                    yield return value;
                }
            }
        }

        /// <summary>
        /// Same lazy, skip-missing lookup as the IDictionary overload, for read-only dictionaries.
        /// </summary>
        public static IEnumerable<TValue> GetRange<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> source, IEnumerable<TKey> keys)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (keys == null)
            {
                throw new ArgumentNullException("keys");
            }

            return GetRangeImpl(source, keys);
        }

        private static IEnumerable<TValue> GetRangeImpl<TKey, TValue>(IReadOnlyDictionary<TKey, TValue> source, IEnumerable<TKey> keys)
        {
            foreach (var key in keys)
            {
                TValue value;
                if (source.TryGetValue(key, out value))
                {
                    yield return value;
                }
            }
        }

        public static Dictionary<TKey, TValue> Merge<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> first, IEnumerable<KeyValuePair<TKey, TValue>> second)
        {
            if (first == null)
            {
                throw new ArgumentNullException("first");
            }

            if (second == null)
            {
                throw new ArgumentNullException("second");
            }

            var lhs = new Dictionary<TKey, TValue>();

            // Union drops pairs equal in both key and value, and the indexer lets a later pair
            // overwrite an earlier one with the same key, so duplicate keys never throw and second
            // wins on conflicts. Example: first {a:1, b:2} and second {a:5} give {a:5, b:2}.
            foreach (var pair in Enumerable.Union(first, second))
            {
                lhs[pair.Key] = pair.Value;
            }

            return lhs;
        }
    }
}

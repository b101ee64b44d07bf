/*
 * Looks up a key in a read-only dictionary and gives default(TValue), such as null or 0, when the
 * key is missing.
 */
using System.Collections.Generic;

namespace CyvoFen.Toolbox
{
    public static class DictionaryExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }
    }
}

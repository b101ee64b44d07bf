using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.WebServices.ReportingService
{
    /// <summary>
    /// Shows an ILookup as an IReadOnlyDictionary whose values are the lists of each key's elements.
    /// As with the lookup, a missing key gives an empty list.
    /// </summary>
    /// <typeparam name="TKey">Type of Keys on the lookup</typeparam>
    /// <typeparam name="TElement">Type of the elements grouped under each key</typeparam>
    class LookupWrapper<TKey, TElement>
        : IReadOnlyDictionary<TKey, List<TElement>>
    {
        private readonly ILookup<TKey, TElement> _lookup;

        public LookupWrapper(ILookup<TKey, TElement> lookup)
        {
            _lookup = lookup;
        }

        /// <summary>
        /// Regroups a lookup of other keys and elements through the two selectors.
        /// </summary>
        public static LookupWrapper<TKey, TElement> Create<TSourceKey, TSource>(ILookup<TSourceKey, TSource> lookup,
            Func<TSourceKey, TKey> keySelector, Func<TSource, TElement> elementSelector)
        {
            return new LookupWrapper<TKey, TElement>(lookup
                .SelectMany(g => g.Select(e => new KeyValuePair<TKey, TElement>(keySelector(g.Key), elementSelector(e))))
                .ToLookup(p => p.Key, p => p.Value));
        }

        public bool ContainsKey(TKey key)
        {
            return _lookup.Contains(key);
        }

        public IEnumerable<TKey> Keys => _lookup.Select(g => g.Key);

        public bool TryGetValue(TKey key, out List<TElement> value)
        {
            value = _lookup[key].ToList();
            return _lookup.Contains(key);
        }

        public IEnumerable<List<TElement>> Values => _lookup.Select(g => g.ToList());

        public List<TElement> this[TKey key] => _lookup[key].ToList();

        public int Count => _lookup.Count;

        public IEnumerator<KeyValuePair<TKey, List<TElement>>> GetEnumerator()
        {
            return _lookup.Select(g => new KeyValuePair<TKey, List<TElement>>(g.Key, g.ToList())).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.WebServices.ReportingService
{
    /// <summary>
    /// Allows us to take an IReadOnlyDictionary with value V and wrap it so that we can create an IReadOnlyDictionary with a property of V, P.
    /// For example, IReadOnlyDictionary&lt;char, Boss&gt; with Boss having property Name of type string, can be wrapped as IReadOnlyDictionary&lt;char, string&gt;
    /// </summary>
    /// <typeparam name="TKey">Type of Keys on source dictionary</typeparam>
    /// <typeparam name="TValue">Type of Values on source dictionary</typeparam>
    /// <typeparam name="TProperty">Type of property on source dictionary, extracted via propertySelector</typeparam>
    class PropertyDictionaryWrapper<TKey, TValue, TProperty>
        : IReadOnlyDictionary<TKey, TProperty>
    {

        private readonly IReadOnlyDictionary<TKey, TValue> _dict;
        private readonly Func<TValue, TProperty> _propertySelector;

        /// <summary>
        /// The source is held by reference rather than copied, so later changes to it show through
        /// this view.
        /// </summary>
        public PropertyDictionaryWrapper(IReadOnlyDictionary<TKey, TValue> dict, Func<TValue, TProperty> propertySelector)
        {
            _dict = dict;
            _propertySelector = propertySelector;
        }

        public bool ContainsKey(TKey key)
        {
            return _dict.ContainsKey(key);
        }

        public IEnumerable<TKey> Keys { get => _dict.Keys; }

        public bool TryGetValue(TKey key, out TProperty value)
        {
            // The selector runs even when the stored value is null; the result is then still
            // assigned, but the method returns false although the key exists.
            if (_dict.TryGetValue(key, out TValue result))
            {
                value = _propertySelector(result);
                return result != null;
            }
            else
            {
                value = default(TProperty);
                return false;
            }
        }

        /// <summary>
        /// The selection is lazy, so the selector runs again on every enumeration and sees the
        /// source's current contents.
        /// </summary>
        public IEnumerable<TProperty> Values => _dict.Values.Select(_propertySelector);

        /// <summary>
        /// A missing key throws from the source dictionary, before the selector is ever called.
        /// </summary>
        public TProperty this[TKey key] => _propertySelector(_dict[key]);

        public int Count => _dict.Count;

        public IEnumerator<KeyValuePair<TKey, TProperty>> GetEnumerator()
        {
            return _dict.Select(v => new KeyValuePair<TKey, TProperty>(v.Key, _propertySelector(v.Value))).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

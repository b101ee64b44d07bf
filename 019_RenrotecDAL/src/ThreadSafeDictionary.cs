/*
 * Keeps entities in a ConcurrentDictionary keyed by each object's PrimaryKey, with one entry per
 * key.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL
{
    [Serializable]
    public class ThreadSafeDictionary<T> 
        where T : IEntityObject
    {
        private readonly ConcurrentDictionary<Guid, T> collection = new ConcurrentDictionary<Guid, T>();

        /// <summary>
        /// Returns false when the key is already present; the existing entry is kept, not replaced.
        /// </summary>
        public bool Add(T obj)
        {
            return collection.TryAdd(obj.PrimaryKey, obj);
        }

        /// <summary>
        /// The result of each Add is discarded, so a later item whose key is already in the
        /// collection is silently skipped.
        /// </summary>
        public void Add(List<T> list)
        {
            foreach (var item in list)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Returns default(T) when the id is absent, which is null for reference types.
        /// </summary>
        public T Get(Guid id)
        {
            T retVal;
            collection.TryGetValue(id, out retVal);

            return retVal;
        }

        /// <summary>
        /// Replaces only an entry whose key is already present; otherwise nothing is stored and
        /// false is returned.
        /// </summary>
        public bool Update(T obj)
        {
            var retVal = false;
            if (Contains(obj))
            {
                collection[obj.PrimaryKey] = obj;
                retVal = true;
            }

            return retVal;
        }

        public bool Remove(T obj)
        {
            var retVal = false;

            if (collection.ContainsKey(obj.PrimaryKey))
            {
                T entity;
                retVal = collection.TryRemove(obj.PrimaryKey, out entity);
            }

            return retVal;
        }

        public bool Contains(T obj)
        {
            return collection.ContainsKey(obj.PrimaryKey);
        }

        public List<T> GetListCopy()
        {
            return collection.Values.ToList();
        }

        public void Clear()
        {
            collection.Clear();
        }

        public int Count
        {
            get { return collection.Count; }
        }



    }
}

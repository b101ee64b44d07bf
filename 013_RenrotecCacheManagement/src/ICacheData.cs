/*
 * Defines the contracts for cache holders: a generic read-only view of a cached value with a
 * validity flag, and the internal lifecycle of initializing, force-reloading and timestamping a
 * cache.
 */
using Renrotec.DAL.Configuration;
using System;

namespace Renrotec.CacheManagement
{
    public interface ICacheEntry<T>
    {
        bool IsValidCache { get; }

        T CacheData { get; }
    }

    internal interface ICacheData
    {
        bool ErrorsInitializingCache { get; set; }

        void InitializeCache(Renrotec.DAL.Configuration.OrderEntryConfiguration configuration);
        void ForceReloadCache(Renrotec.DAL.Configuration.OrderEntryConfiguration configuration);

        bool IsCacheEmpty { get; }
        bool IsValidCache { get; }
        object Tag { get; set; }
        DateTime Timestamp { get; set; }
    }
}

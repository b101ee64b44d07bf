/*
 * Shared base for cache entries. InitializeCache resets the error flag and sets status to
 * NotAvailable. Derived caches call it first, then set Ready and Timestamp on success or
 * ErrorsInitializingCache on failure.
 */
using System;
using Renrotec.Common.Utilities;
using log4net;
using NodaTime;
using System.Reflection;
using Renrotec.DAL.Configuration;

namespace Renrotec.CacheManagement
{
    public abstract class BaseCacheData : ICacheData
    {
        protected enum CacheStatus
        {
            NotAvailable = 0,
            Ready = 1
        }

        /// <summary>
        /// Initialized once with BaseCacheData as the declaring type, so derived classes log under
        /// that logger unless they declare their own.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        protected CacheStatus status = CacheStatus.NotAvailable;
        public bool ErrorsInitializingCache { get; set; }
        public object Tag { get; set; }
        public DateTime Timestamp { get; set; }

        public virtual bool IsCacheEmpty => IsValidCache;

        public virtual bool IsValidCache => !ErrorsInitializingCache && (status == CacheStatus.Ready);

        /// <summary>
        /// A reload is the same call as InitializeCache and dispatches to the derived override.
        /// </summary>
        public void ForceReloadCache(OrderEntryConfiguration config)
        {
            InitializeCache(config);
        }

        public virtual void InitializeCache(OrderEntryConfiguration config)
        {
            Log.DebugFormat("Initialize {0} Cache Started:  {1}", Tag, DateTime.Now.ToLongTimeString());

            ErrorsInitializingCache = false;
            status = CacheStatus.NotAvailable;
        }

    }
}

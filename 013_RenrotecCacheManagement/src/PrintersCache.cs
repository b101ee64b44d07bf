/*
 * Loads the active printers from the JSON cache data and marks the cache ready; on any exception
 * it logs the error and sets ErrorsInitializingCache, leaving Printers as it was.
 */
using System;
using System.Collections.Generic;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.CacheManagement
{
/// <summary>
/// This class stores the Printers Cache
/// </summary>
    class PrintersCache : BaseCacheData
    {
        // Member Variables
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        public List<Printer> Printers { get; private set; }

        /// <summary>
        /// Initializes Printers Cache
        /// </summary>
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);

            try
            {
                Printers = _cacheManager.CALSAVOJson.CacheData.Printers.GetActivePrinters();
                // Converting UtcNow to local time gives the same instant as DateTime.Now.
                Timestamp = DateTime.UtcNow.ToLocalTime();
                status = CacheStatus.Ready;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                ErrorsInitializingCache = true;
            }
        }

    }
}

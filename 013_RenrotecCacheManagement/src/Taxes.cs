/*
 * Loads every tax from the JSON cache data, keeps the list, and gives it to the configuration as a
 * dictionary keyed by TaxId, then marks the cache ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.MenuItems;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// This class stores the Taxes Cache
    /// </summary>
    class Taxes : BaseCacheData
    {
        // Member Variables
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public IList<Tax> TaxList { get; private set; }

        /// <summary>
        /// Initializes Taxes Cache
        /// </summary>
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);

            try
            {
                TaxList = _cacheManager.CALSAVOJson.CacheData.Taxes.GetAllItems2();
                // A repeated TaxId makes ToDictionary throw after TaxList has already been
                // replaced; the catch then logs it and sets ErrorsInitializingCache without
                // setting Ready.
                config.Definitions.Taxes = TaxList.ToDictionary(t => t.TaxId);
                Timestamp = DateTime.Now;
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

/*
 * Loads the areas from the CALSAVO/Json cache data held by the shared CacheManager, copies them
 * into AreasList and writes a dictionary keyed by AreaId into config.Restaurant.Areas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;

using Renrotec.CacheManagement.CALSAVOJsonDAL;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Holds the dining areas read from the CALSAVO/Json cache data and publishes them to the
    /// restaurant configuration keyed by AreaId.
    /// </summary>
    class Areas : BaseCacheData,ICacheData
    {
        /// <summary>
        /// Kept as one instance that InitializeCache clears and refills, so anyone holding this
        /// reference sees each reload.
        /// </summary>
        internal List<Renrotec.DAL.DTO.Configuration.Area> AreasList { get; } = new List<Renrotec.DAL.DTO.Configuration.Area>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        public override void InitializeCache(Renrotec.DAL.Configuration.OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            
            try
            {
                AreasList.Clear();

                var areaCollection = AreaExtension.GetAllItems2(_cacheManager.CALSAVOJson.CacheData.Areas) ?? new List<Renrotec.DAL.DTO.Configuration.Area>();

                AreasList.AddRange(areaCollection);

                // ToDictionary throws on a duplicate AreaId, and the catch then logs it and sets
                // ErrorsInitializingCache.
                config.Restaurant.Areas = AreasList.ToDictionary(a => a.AreaId);
                Timestamp = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                ErrorsInitializingCache = true;
            }
        }

        /// <summary>
        /// Replaces the status-based check, so validity here depends only on AreasList holding at
        /// least one area.
        /// </summary>
        public override bool IsValidCache => AreasList != null && AreasList.Count > 0;
    }
}

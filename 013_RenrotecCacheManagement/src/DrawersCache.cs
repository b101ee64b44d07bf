using System;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using MELVAVEL.DTOAdapter;
using System.Collections.Generic;
using Renrotec.DAL.DatabaseUpgrades;
using Renrotec.CacheManagement.CALSAVOJsonDAL;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Only active drawers are kept. This cache does not fill any config entry, so callers read the
    /// Drawers property.
    /// </summary>
    internal class DrawersCache:BaseCacheData
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        public List<DAL.DTO.Configuration.Drawer> Drawers {get; private set;}
        /// <summary>
        /// Called only once when the application starts up. Once it reads cache it will initialize all variable and return
        ///  load file into Cache.
        /// </summary>
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {

                // Drawers stays null if this throws, so callers must check for null.
                Drawers = _cacheManager.CALSAVOJson.CacheData.Drawers.GetActiveDrawers();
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

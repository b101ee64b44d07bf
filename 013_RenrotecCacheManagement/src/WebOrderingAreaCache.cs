/*
 * Loads the web ordering areas into config.Definitions.WebOrderingAreas, keyed by AreaId, keeping
 * only AreaId and IsDefault.
 */
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using System;
using System.Linq;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Reads straight from the local configuration database, not from the CALSAVO JSON cache.
    /// </summary>
    internal class WebOrderingAreaCache : BaseCacheData, ICacheData
    {
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // A new unit of work is made for each call. A duplicate AreaId makes ToDictionary
                // throw, which is logged and flagged and leaves the old definitions in place.
                var areas = new SqlConfigurationUnitOfWork().GetAll<WebOrderingArea>().ToList();
                config.Definitions.WebOrderingAreas = areas.Select(a => new DAL.DTO.WebOrderingArea { AreaId = a.AreaId, IsDefault = a.IsDefault }).ToDictionary(a => a.AreaId);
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

/*
 * Loads locations from the shared CALSAVO JSON cache and publishes them into an
 * OrderEntryConfiguration, both keyed by LocationId and grouped under areas built from the CALSAVO
 * area records. InitializeCache clears and refills the one list this class holds, then rebuilds
 * the restaurant's Locations and Areas dictionaries; any exception is logged and sets
 * ErrorsInitializingCache instead of propagating.
 */
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Location = Renrotec.DAL.DTO.Configuration.Location;

namespace Renrotec.CacheManagement
{
    class Locations : BaseCacheData,  ICacheData
    {
        /// <summary>
        /// LocationsList hands out this same instance, so callers see it cleared and refilled on
        /// each InitializeCache.
        /// </summary>
        readonly List<Location> locations = new List<Location>();
          
        /// <summary>
        /// Captured once when the type initializes and shared by every instance.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        internal List<Location> LocationsList
        {
            get { return locations; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);

            try
            {
                Log.Debug("InitializeCache for Locations: STARTS");

                locations.Clear();

                // A null result from the location source is treated as no locations.
                var allLocations = _cacheManager.CALSAVOJson.CacheData.Locations.GetAllItems2() ?? new List<Location>();

                locations.AddRange(allLocations);

                // Key the locations by LocationId in the configuration.
                config.Restaurant.Locations = locations.ToDictionary(l => l.LocationId);

                // Key and organize the areas in the configuration.
                var locationsByArea = config.Restaurant.Locations.Values.ToLookup(l => l.AreaId);
                // ToDictionary throws on a repeated LocationId or AreaId, which lands in the
                // catch. The lookup yields an empty sequence for an area without locations, so
                // such an area gets an empty list rather than null.
                var areasFromCALSAVO = _cacheManager.CALSAVOJson.CacheData.Areas.GetAllItems();
                config.Restaurant.Areas = (from a in areasFromCALSAVO
                                           select new Renrotec.DAL.DTO.Configuration.Area()
                                           {
                                               AreaId = a.AreaId,
                                               AgeVerificationRequired = a.AgeVerificationRequired,
                                               Description = a.Description,
                                               Name = a.Name,
                                               PreAuthRequired = a.PreAuthRequired,
                                               FinalizeOnSendToKitchen = a.FinalizeOnSendToKitchen
                                           }).Do(a => a.Locations = locationsByArea[a.AreaId].ToList()).ToDictionary(a => a.AreaId);

                // Set only when every step succeeds, so a failed run keeps the previous Timestamp.
                this.Timestamp = DateTime.Now;
                Log.Debug("InitializeCache for Locations: ENDS");
            }
            catch (Exception exc)
            {
                Log.Error(exc);
                this.ErrorsInitializingCache = true;
            }
        }


        /// <summary>
        /// Used to determine whether this cache has been initialized, or has been initialized from an invalid Scot cache/file cache
        /// </summary>
        public override bool IsValidCache
        {
            // Looks only at the list count, not at ErrorsInitializingCache, so locations added
            // before a later step threw still count as valid.
            get{ return  (locations != null && locations.Count > 0);  }          
        }

    }
}

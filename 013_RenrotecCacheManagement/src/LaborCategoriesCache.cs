/*
 * Loads labor categories, sorted by name, and jobs from the JSON cache data into this cache and
 * into the labor section of the configuration, then marks the cache ready. An error showing that
 * the table does not exist is treated as an empty category list rather than a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Roles;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// This class stores the LaborCategories cache
    /// </summary>
    class LaborCategoriesCache : BaseCacheData
    {
        // Member Variables
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public IList<LaborCategory> LaborCategoryList { get; private set; }

        /// <summary>
        /// Initializes LaborCategories Cache
        /// </summary>
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);

            try
            {
                LaborCategoryList = _cacheManager.CALSAVOJson.CacheData.LaborCategories.GetAllItems2()
                                                                            .OrderBy(c => c.Name)
                                                                            .ToList();

                // ToDictionary throws on a repeated LaborCategoryId or JobId; that exception lands
                // in the catch below and, unless it carries the missing-table message, sets
                // ErrorsInitializingCache.
                config.Labor.LaborCategories = LaborCategoryList.ToDictionary(l => l.LaborCategoryId);
                config.Labor.Jobs = _cacheManager.CALSAVOJson.CacheData.Jobs.GetAllItems()
                                                 .Select(j => new Job()
                                                 {
                                                     JobId = j.JobId,
                                                     Name = j.Name,
                                                     Description = j.Description,
                                                     LaborCategoryId = j.LaborCategoryId
                                                 })
                                                 .ToDictionary(j => j.JobId);

                Timestamp = DateTime.Now;
                status = CacheStatus.Ready;
            }
            catch (Exception e)
            {
                // Only an exception whose inner exception's inner exception has a message starting
                // with this text counts as a missing table; in this branch only LaborCategoryList
                // is reset, and config.Labor keeps whatever it held.
                if (e.InnerException != null && e.InnerException.InnerException != null && e.InnerException.InnerException.Message.StartsWith("The specified table does not exist"))
                {
                    // LaborCategories table not added yet, please deploy
                    Log.DebugFormat("MELVAVEL DEPLOY REQUIRED: LaborCategories table does not exist");
                    LaborCategoryList = new List<LaborCategory>();
                    Timestamp = DateTime.Now;
                    status = CacheStatus.Ready;
                }
                else
                {
                    // The status is not changed in this branch, so the cache is not marked ready.
                    Log.Error(e);
                    ErrorsInitializingCache = true;
                }
            }
        }
    }
}

/*
 * Loads job roles from the CALSAVO/Json cache data into a list and publishes them to
 * config.Labor.Jobs as a dictionary keyed by JobId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL.DTO.Roles;
using Job = Renrotec.DAL.DTO.Roles.Job;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Job roles from CALSAVO/Json, published to the labor configuration keyed by JobId.
    /// </summary>
    class Jobs : BaseCacheData, ICacheData
    {
        private readonly List<Job> JobCollection = new List<Job>();

        /// <summary>
        /// Returns the same list instance that each initialization clears and refills.
        /// </summary>
        internal List<DAL.DTO.Roles.Job> JobsList => JobCollection;
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public override void InitializeCache(Renrotec.DAL.Configuration.OrderEntryConfiguration config)
        {
            base.InitializeCache(config);

            try
            {
                Log.Debug("InitializeCache for Jobs: STARTS");

                // Clearing before AddRange keeps a reload from appending to the previous jobs.
                JobCollection.Clear();
                var jobCollection = JobExtension.GetAllItems2(_cacheManager.CALSAVOJson.CacheData.Jobs);
                JobCollection.AddRange(jobCollection);
                // ToDictionary throws on a duplicate JobId. The catch logs it and sets
                // ErrorsInitializingCache, status stays NotAvailable, and JobCollection keeps the
                // loaded jobs.
                config.Labor.Jobs = JobCollection.ToDictionary(u => u.JobId);
                status = CacheStatus.Ready;
                Timestamp = DateTime.Now;
                Log.Debug("InitializeCache for Jobs: ENDS");
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                ErrorsInitializingCache = true;
            }
        }
    }
}

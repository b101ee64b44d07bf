using System;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.Common.Utilities;
using Renrotec.DAL.Configuration;
using Newtonsoft.Json;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Holds the whole CALSAVO data set that the other caches read through CacheManager.CALSAVOJson.
    /// </summary>
    internal class CALSAVOJsonCache : FileCacheData<CALSAVO>, IUpdatableCacheEntry<CALSAVO>
    {
        protected override FileCache.CacheType CacheType
        {
            get { return FileCache.CacheType.CALSAVOJsonData; }
        }

        protected override CALSAVO DefaultValue
        {
            get { return new CALSAVO(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CALSAVOJsonCache"/> class.
        /// </summary>
        public CALSAVOJsonCache()
            : base()
        {
            ErrorsInitializingCache = false;
        }

        /// <summary>
        /// Accepts the same base64 compressed JSON format that FileCacheData writes.
        /// </summary>
        public void UpdateCALSAVOJsonCache(string cachedJSONString)
        {
            if (!String.IsNullOrEmpty(cachedJSONString))
            {
                try
                {
                    CacheData = JsonConvert.DeserializeObject<CALSAVO>(ObjUtils.DecompressString(Convert.FromBase64String(cachedJSONString)));
                }
                catch (Exception ex)
                {
                    // On bad data CacheData is reset to an empty CALSAVO, and ErrorsInitializingCache
                    // is set.
                    Log.DebugFormat("Loading {0} error={1}", CacheType, ex.Message);
                    Log.Error(ex);
                    ErrorsInitializingCache = true;
                    CacheData = new CALSAVO();
                }
            }
            else
            {
                Log.DebugFormat("Cached CALSAVO Json data is empty");
                ErrorsInitializingCache = true;
                CacheData = new CALSAVO();
            }
        }

        /// <summary>
        /// Skips the base LoadCache, so a missing file is never rebuilt here. CacheData is always
        /// non-null afterwards, because each failure path assigns a new CALSAVO.
        /// </summary>
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            try
            {
                if (FileCache.CacheFileExists(CacheType))
                {
                    UpdateCALSAVOJsonCache(FileCache.Read(CacheType));
                    Timestamp = DateTime.Now;
                    status = CacheStatus.Ready;
                }
                else
                {
                    Log.DebugFormat("CALSAVO Json file missing");

                    ErrorsInitializingCache = true;
                    CacheData = new CALSAVO();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);

                ErrorsInitializingCache = true;
                CacheData = new CALSAVO();
                // Breaks only when a debugger is attached; otherwise start-up goes on with empty
                // data.
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
            }
        }
    }
}

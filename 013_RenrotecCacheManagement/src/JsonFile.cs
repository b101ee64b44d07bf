/*
 * Holds the compressed flat menu JSON as one in-memory string, loaded from the store-server file
 * cache during InitializeCache or replaced later through UpdateJSONMenuData. InitializeCache runs
 * the base initialization first, then reads the string and its timestamp only when the file cache
 * reports an entry, and logs a warning when there is no entry or the read comes back null or
 * empty. Both IsValidCache and GetHashCode are computed from that string.
 */
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using System;

namespace Renrotec.CacheManagement
{
    internal class JsonFile : BaseCacheData, ICacheData
    {

        private string _strJsonFlatMenuData;

        public JsonFile() : base()
        {
            // Starts as an empty string, so IsValidCache reports false until a load or an update
            // supplies data.
            _strJsonFlatMenuData = string.Empty;
        }

        /// <summary>
        /// Raw JSON Menu Data
        /// </summary>
        internal string CompressedFlatMenuDataJson
        {
            get { return _strJsonFlatMenuData; }
            set { _strJsonFlatMenuData = value; }
        }

        public override int GetHashCode()
        {
            // Two instances holding equal JSON text give equal hash codes.
            return CompressedFlatMenuDataJson.GetHashCode();
        }

        /// <summary>
        /// A whitespace-only string counts as invalid, just like an empty one.
        /// </summary>
        public override bool IsValidCache { get { return !(string.IsNullOrWhiteSpace(CompressedFlatMenuDataJson)); } }

        /// <summary>
        /// Initialize the cached data
        /// </summary>
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            bool CacheNotFound = false;
            if (FileCache.HasFileCache(FileCache.ServerMode.StoreServer,FileCache.CacheType.JsonFlatMenuData))
            {
                CompressedFlatMenuDataJson = FileCache.Read(FileCache.CacheType.JsonFlatMenuData);

                if (string.IsNullOrEmpty(CompressedFlatMenuDataJson))
                {
                    CacheNotFound = true;
                }

                // The timestamp is read whenever a cache entry exists, even if its content was
                // empty.
                Timestamp = FileCache.ReadTimestamp(FileCache.CacheType.JsonFlatMenuData);
            }
            else
            {
                CacheNotFound = true;
            }
            if(CacheNotFound)
            {
                Log.Warn("=============================================");
                Log.Warn("JSON Cache file is invalid or does not exist.");
                Log.Warn("=============================================");
            }
            Log.DebugFormat("Initialize Menu Cache Ended:  {0}", DateTime.Now.ToLongTimeString());
        }

        public void UpdateJSONMenuData(string jsonData)
        {
            CompressedFlatMenuDataJson = jsonData;
            // The timestamp is taken from the file cache rather than from the current time.
            Timestamp = FileCache.ReadTimestamp(FileCache.CacheType.JsonFlatMenuData);
        }
    }
}

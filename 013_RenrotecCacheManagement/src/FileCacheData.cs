/*
 * Keeps one value of type T in memory and stores it as a compressed, Base64-encoded JSON file
 * through FileCache; subclasses supply the file kind and the default value. InitializeCache loads
 * the file once at start-up through LoadCache, which falls back to DefaultValue and writes it out
 * when the file is missing, empty or unreadable. UpdateCacheValue writes at once, taking a static
 * lock for CALSAVO and stock level data. TimedUpdateCacheValue only swaps the in-memory value and
 * flags it for the background UpdateLoop, which is started only for stock level data.
 */
using System;
using System.Text;
using System.Threading;
using log4net;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using static System.Convert;
using TimeStampedInstance = System.Collections.Generic.KeyValuePair<System.DateTime, object>;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Base class for ecah objects that read and write data to the json file system
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class FileCacheData<T> : BaseCacheData,ICacheData
    {
        /// <summary>
        /// Selects the file FileCache reads and writes. It also decides which lock is taken,
        /// whether the update thread starts, and the labor schedule skip in LoadCache.
        /// </summary>
        protected abstract FileCache.CacheType CacheType { get; }

        /// <summary>
        /// These are static, so every instance of one closed generic type shares them, and all
        /// stock level or CALSAVO writers within that type are serialized.
        /// </summary>
        private static object stockLevelsLock = new object();
        private static object refreshCacheLock = new object();

        /// <summary>
        /// Set by TimedUpdateCacheValue and cleared by UpdateLoop after it has written CacheData.
        /// </summary>
        private bool updatePending = false;
        private Thread _updateThread;

        protected abstract T DefaultValue { get; }
        private string cachedJSONString { get; set; }

        public T CacheData { get; protected set; }

        /// <summary>
        /// Called only once when the application starts up. Once it reads cache it will initialize all variable and return
        ///  load file into Cache.
        /// </summary>
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            LoadCache();

            // Only stock level data gets the background writer; other types are written only
            // through UpdateCacheValue.
            if (CacheType == FileCache.CacheType.JsonStockLevelData)
            {
                _updateThread = new Thread(UpdateLoop);
                _updateThread.IsBackground = true;
                _updateThread.Start();
            }
        }

        /// <summary>
        /// This thread runs during the application life cycle. It will periodically update the local cachedData and write it to the cache.
        /// </summary>
        protected virtual void UpdateLoop()
        {
            try
            {
                // Polls once a second, and after each write sleeps a further 60 seconds, so
                // pending changes reach the file at most about once every 61 seconds. The catch
                // sits outside the loop, so the first exception ends the thread.
                while (true)
                {
                    if (updatePending)
                    {
                        UpdateCacheValue(CacheData);
                        updatePending = false;
                        Thread.Sleep(60000);
                    }

                    Thread.Sleep(1000);                  
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat(CacheType + " Update failed due to unhandled exception: {0}", ex);
            }
        }

        public void UpdateCacheValue(T updateValue)
        {
            switch (CacheType)
            {
                // Cache types other than CALSAVO and stock levels commit without any lock.
                case FileCache.CacheType.CALSAVOJsonData:
                    lock (refreshCacheLock) UpdateCacheValue(updateValue, true);
                    break;
                case FileCache.CacheType.JsonStockLevelData:
                    lock (stockLevelsLock) UpdateCacheValue(updateValue, true);
                    break;
                default:
                    UpdateCacheValue(updateValue, true);
                    break;
            }
        }
        /// <summary>
        /// Readers see the new value at once, but the file is written later by UpdateLoop, and only
        /// for stock level data, where that thread runs.
        /// </summary>
        public void TimedUpdateCacheValue(T updateValue)
        {
            CacheData = updateValue;
            updatePending = true;
        }

        protected virtual void LoadCache()
        {
            // Sets CacheData to the default without writing, so CacheData has a value even before
            // the file is read.
            UpdateCacheValue(DefaultValue, false);

            bool _rebuildCache = false;
            if (FileCache.CacheFileExists(CacheType))
            {
                cachedJSONString = FileCache.Read(CacheType);
                if (string.IsNullOrEmpty(cachedJSONString))
                {
                    Log.DebugFormat("{0} was null or empty, rebuildCache set to true", CacheType);
                    _rebuildCache = true;
                }
                else
                {
                    try
                    {
                        string decomppressedJSONString = ObjUtils.DecompressString(Convert.FromBase64String(cachedJSONString));
                        // For the labor schedule the file content is decoded but not kept, so
                        // CacheData stays the default.
                        if (CacheType != FileCache.CacheType.JsonLaborSchedule)
                        {
                            CacheData =
                                    JsonSerializationUtility.DeserializeObject<T>(Encoding.UTF8, decomppressedJSONString);
                        }
                    }
                    catch 
                    {
                        // Bad Base64, compression or JSON replaces the file with the default
                        // value, and Timestamp then comes from that rewritten file.
                        UpdateCacheValue(DefaultValue);
                    }
                    Timestamp = FileCache.ReadTimestamp(CacheType);
                }
            }
            else
            {
                Log.DebugFormat("Cache file did not exist for {0}, rebuildCache set to true", CacheType);
                _rebuildCache = true;
            }

            if (_rebuildCache)
                UpdateCacheValue(DefaultValue);

            status = CacheStatus.Ready;
            Log.DebugFormat(
                "Initialize Training Users Cache Ended:  {0}",
                System.DateTime.Now.ToLongTimeString());
        }

        protected virtual void UpdateCacheValue(T updateValue, bool commit)
        {
            CacheData = updateValue;

            if (commit)
            {
                CommitChanges();
            }
        }

        protected virtual void CommitChanges()
        {
            try
            {
                byte[] data = ObjUtils.ConvertToJsonAndCompress(CacheData);
                cachedJSONString = ToBase64String(data);

                FileCache.Save(CacheType, cachedJSONString);
                // Timestamp is read back from the file so that it matches what FileCache stored
                // rather than the clock.
                Timestamp = FileCache.ReadTimestamp(CacheType);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Rethrows after logging, so a failed save reaches the caller of UpdateCacheValue
                // or ends UpdateLoop.
                throw;
            }
        }
    }
}

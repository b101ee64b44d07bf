/*
 * Loads the labor schedule from a file cache entry that holds Base64-encoded compressed JSON.
 * InitializeCache checks for the file and passes its text to UpdateJSONLaborSchedule. That method
 * decodes the text and builds CacheData from the shifts and the file timestamp. A missing file or
 * an empty one leaves an empty schedule and sets ErrorsInitializingCache.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.LaborSchedules;
using Renrotec.Common.Utilities;
using System.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Renrotec.CacheManagement
{
    class LaborSchedules : FileCacheData<Renrotec.DAL.DTO.LaborSchedules.LaborSchedules>, ICacheData, IUpdatableCacheEntry<Renrotec.DAL.DTO.LaborSchedules.LaborSchedules>
    {
        protected override FileCache.CacheType CacheType => FileCache.CacheType.JsonLaborSchedule;
        protected override Renrotec.DAL.DTO.LaborSchedules.LaborSchedules DefaultValue => new Renrotec.DAL.DTO.LaborSchedules.LaborSchedules();
        

        public LaborSchedules()
        {
            ErrorsInitializingCache = false; // Empty LaborSetting is a valid value and is accepted
        }

        public void UpdateJSONLaborSchedule(string cachedJSONString)
        {
            if (!string.IsNullOrEmpty(cachedJSONString))
            {
                try
                {
                    // The decompressed JSON is deserialized as stored: a pushed file holds the
                    // shift list, a saved one the whole schedule object.
                    JToken json = JToken.Parse(ObjUtils.DecompressString(Convert.FromBase64String(cachedJSONString)));

                    // Example: decompressed text like [{...},{...}] is an array and becomes two
                    // shifts directly. {"Shifts":[...]} is an object, so its Shifts property is
                    // read instead. An object without Shifts throws here and lands in the catch.
                    CacheData = new Renrotec.DAL.DTO.LaborSchedules.LaborSchedules()
                    {
                        Shifts = (json.Type == JTokenType.Object ? json["Shifts"] : json).ToObject<List<Shift>>(),
                        TimeStamp = Renrotec.CacheManagement.FileCache.ReadTimestamp(this.CacheType)
                    };
                }
                catch (Exception ex)
                {
                    // Decode and parse failures are only logged. CacheData keeps what it held
                    // before, and ErrorsInitializingCache is not set.
                    Log.DebugFormat("Loading {0} error={1}", this.CacheType, ex.Message);
                }
            }
            else
            {
                Log.DebugFormat("Cached labor schedule data is empty");
                ErrorsInitializingCache = true;
                CacheData = new Renrotec.DAL.DTO.LaborSchedules.LaborSchedules();
            }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            try
            {
                if (FileCache.CacheFileExists(this.CacheType))
                {
                    this.UpdateJSONLaborSchedule(FileCache.Read(this.CacheType));
                    Timestamp = DateTime.Now;
                    // Ready is set after any read of an existing file, including one that was
                    // empty or failed to parse.
                    status = CacheStatus.Ready;
                }
                else
                {
                    Log.DebugFormat("Labor Schedule Json file missing");
                    ErrorsInitializingCache = true;
                    CacheData = new Renrotec.DAL.DTO.LaborSchedules.LaborSchedules();
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex);
                ErrorsInitializingCache = true;
                CacheData = new Renrotec.DAL.DTO.LaborSchedules.LaborSchedules();

                // The break happens only with a debugger attached. Otherwise the failure is logged
                // and the cache holds an empty schedule.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }
    }
}

/*
 * Loads the site's recent daily session data into memory on a thread-pool thread, so
 * InitializeCache returns before any data is loaded. The work item reads the site server's records
 * with a days-back argument of 1 and maps them to DailySession DTOs with AutoMapper. It then folds
 * each session's Hashtable into SessionDictionary, keyed by business date. The static helper
 * instead reads one business date straight from the DAL and flattens that date's tables into a
 * list of UserSession.
 */
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Sessions;
using Renrotec.DAL.EntityFramework;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Renrotec.CacheManagement
{
	using AutoMapper;

	using Renrotec.Common.Session;
	using Renrotec.DAL.DTO.Sessions;
	using Renrotec.DAL.EntityFramework.LocalDatabase;

    internal class DailySessions : BaseCacheData, ICacheData
    {
        private IDictionary<DateTime, Hashtable> _dicSessions = new Dictionary<DateTime, Hashtable>();

        /// <summary>
        /// The getter recreates an empty dictionary whenever the field is null, so readers never
        /// get null from it.
        /// </summary>
        internal IDictionary<DateTime, Hashtable> SessionDictionary
        {
            get
            {
                if (_dicSessions == null)
                {
                    _dicSessions = new Dictionary<DateTime, Hashtable>();
                }
                return _dicSessions;

            }
            set
            {
                _dicSessions = value;
            }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            // This returns as soon as the work is queued; callers that read SessionDictionary
            // right away may find it empty.
            InitializeAsync(config);
        }

        /// <summary>
        /// Initialize daily sessions asynchronously
        /// </summary>
        /// <param name="config">order entry configuration</param>
        private void InitializeAsync(OrderEntryConfiguration config)
        {
            try
            {
                // The outer catch covers only the queueing call. Failures during the load are
                // handled by the inner try on the worker thread.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    Log.Info("Init DailySessions cache async");
                    Log.DebugFormat("InitializeCache for SiteId = {0}", Renrotec.Common.Utils.ApplicationSettings.SiteServerId);

                    IList<DailySession> llsDailySessions = new List<DailySession>();

                    // This runs on the worker thread, before the records are read and outside the
                    // inner try.
                    base.InitializeCache(config);

                    try
                    {
                        // AutoMapper fills the existing llsDailySessions list from the DAL records
                        // instead of returning a new list.
                        Mapper.Map(new DailySessionDal().SelectRecordsBySiteDaysBack(
                                        Renrotec.Common.Utils.ApplicationSettings.SiteServerId,
                                        1),
                                        llsDailySessions);

                        foreach (DailySession dsInfo in llsDailySessions)
                        {
                            // A business date already present gets this session's entries merged
                            // into its existing Hashtable. Hashtable.Add throws on a key that is
                            // already there, and the inner catch logs that and flags the error.
                            if (SessionDictionary.ContainsKey(dsInfo.BusinessDate))
                            {
                                Hashtable hash = dsInfo.GetSerializableSessionData() as Hashtable;
                                Hashtable prevHash = SessionDictionary[dsInfo.BusinessDate];

                                if (hash != null)
                                {
                                    foreach (DictionaryEntry entry in hash)
                                    {
                                        prevHash.Add(entry.Key, entry.Value);
                                    }
                                }
                            }
                            else
                            {
                                // A session whose data is not a Hashtable is skipped, and its date
                                // gets no entry.
                                Hashtable hash = dsInfo.GetSerializableSessionData() as Hashtable;

                                if (hash != null)
                                {
                                    SessionDictionary.Add(dsInfo.BusinessDate, hash);
                                }
                            }
                        }

                        Timestamp = DateTime.Now;

                        Log.Info("Complete DailySessions cache async");
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                        ErrorsInitializingCache = true;
                    }

                });
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// This hashes the dictionary reference, not its contents.
        /// </summary>
        public override int GetHashCode()
        {
            return SessionDictionary.GetHashCode();
        }
        
        /// <summary>
        /// Gets serialized user sessions from DailySession entity by date
        /// </summary>
        /// <param name="businessDate"></param>
        /// <returns></returns>
        public static List<UserSession> GetUserSessionsFromDailySessionDataByDate(DateTime businessDate)
        {
            List<UserSession> sessions = new List<UserSession>();
            var dailySessionRecords = new List<DailySession>();
            var dailySessionEntityObj = new DailySessionDal().SelectRecordsByBusinessDate(businessDate);
            foreach (var item in dailySessionEntityObj)
            {
                Mapper.Map(dailySessionEntityObj, dailySessionRecords);
            }
            foreach (var dsInfo in dailySessionRecords)
            {
                // Only the Date parts are compared, so a record at 14:30 on the requested day
                // matches a request for midnight.
                if (dsInfo.BusinessDate.Date == businessDate.Date)
                {
                    if (dsInfo.GetSerializableSessionData() is Hashtable table)
                    {
                        // Each value in the table is cast to UserSession; a value of another type
                        // throws InvalidCastException.
                        foreach (UserSession userSession in table.Values)
                        {
                            sessions.Add(userSession);
                        }
                    }
                }
            }
            return sessions;
        }

        public override bool IsValidCache
        {
            get { return SessionDictionary != null; }
        }

        public override bool IsCacheEmpty
        {
            // The null check is defensive: the getter replaces a null field with an empty
            // dictionary, so Count decides the result.
            get { return SessionDictionary == null || SessionDictionary.Count == 0; }
        }
    }
}

/*
 * Runs periodic two-way SQL synchronization for every database profile in the sync config section.
 * The constructor builds one SqlDatabaseSynchronizer per profile and sets the timer interval.
 * EnableSynchronization stores the remote service Uri and hooks SynchronizeOnce to the timer, and
 * DisableSynchronization unhooks it. Each tick runs the synchronizers one after another under two
 * locks. The list lock also guards Configure, which provisions each profile's schema, and the
 * scope lookup that hands out providers.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Timers;
using TorveTec.Application.ServerSyncManager.Infrastructure.Common;
using log4net;
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.SqlServer;
using System.Data.SqlClient;

namespace TorveTec.Application.ServerSyncManager.Infrastructure.DatabaseSync {
    public class DatabaseSync : ISyncComponent
    {
        /// <summary>
        /// Static, so a sync in progress on any DatabaseSync instance makes ticks on every instance
        /// return early.
        /// </summary>
        private static bool _syncing;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const int MIN_ALLOWED_SYNC_FREQUENCY_MS = 10000;

        public DateTimeOffset? LastSyncTime { get; private set; }

        #region Private Fields

        private Uri _remoteSyncServiceUri;
        private object _synchonizationLock = new object();
        private object _databaseSynchronizersLock = new object();
        private Timer _syncTimer = new Timer(MIN_ALLOWED_SYNC_FREQUENCY_MS);
        private List<SqlDatabaseSynchronizer> _databaseSynchronizers = new List<SqlDatabaseSynchronizer>();
        #endregion

        public DatabaseSync() {
            SyncConfigSection config = SyncConfigSection.GetConfig();

            if (config == null || config.SyncDBProfiles == null) {
                throw new ConfigurationErrorsException("Missing Config section for DB Sync");
            }

            // The configured frequency only wins above the floor: 5000 leaves the interval at
            // 10000, while 30000 sets it to 30000.
            if (config.SyncDBProfiles.Frequency > MIN_ALLOWED_SYNC_FREQUENCY_MS) {
                _syncTimer.Interval = config.SyncDBProfiles.Frequency;
            }

            foreach (SyncDBProfile syncDBProfile in config.SyncDBProfiles) {
                SqlDatabaseSynchronizer synchronizer = new SqlDatabaseSynchronizer(syncDBProfile);
                _databaseSynchronizers.Add(synchronizer);
            }
        }


        public void EnableSynchronization(Uri remoteSyncServiceUri) {

            // Stored even when the timer is already running, so later ticks use the newest Uri.
            _remoteSyncServiceUri = remoteSyncServiceUri;

            if (_syncTimer.Enabled) {
                Log.Info("Timer has already been started");
                return;
            }

            Log.Info("Sync Started.");
            // The handler is attached only when the timer was not running, so repeated calls do
            // not add it twice.
            _syncTimer.Elapsed += SynchronizeOnce;
            _syncTimer.Start();
        }

        public void DisableSynchronization() {
            _syncTimer.Stop();
            _syncTimer.Elapsed -= SynchronizeOnce;
            Log.Info("Sync Stopped.");
        }

        private void SynchronizeOnce(object s, ElapsedEventArgs args) {
            // Elapsed fires on thread-pool threads, so a tick can arrive while the previous one
            // still runs; the flag lets it return instead of queuing on the lock.
            if (_syncing) {
                Log.Debug("Still syncing from a previous call.");
                return;
            }

            lock (_synchonizationLock) {
                Log.Info("Synchronization beginning");
                _syncing = true;

                try {
                    lock(_databaseSynchronizersLock) { 
                        foreach (SqlDatabaseSynchronizer synchronizer in _databaseSynchronizers) {
                            // Each profile is isolated: a failure is logged and the loop moves on.
                            // LastSyncTime advances after any profile that succeeds.
                            try {
                                synchronizer.SynchronizeOnce(_remoteSyncServiceUri);
                                LastSyncTime = DateTimeOffset.Now;
                            } catch (Exception ex) {
                                Log.Error("", ex);
                            }
                        }
                    }
                } finally {
                    Log.Info("Synchronization ending");
                    // Cleared in finally so an exception does not leave the flag set and block
                    // every later tick.
                    _syncing = false;
                }
            }
        }

        public void Configure(bool overwrite) {
            try {
                lock(_databaseSynchronizersLock) { 
                    // The first failing profile stops the loop, leaving the profiles after it
                    // unprovisioned, and the exception is rethrown to the caller.
                    foreach (SqlDatabaseSynchronizer synchronizer in _databaseSynchronizers) {
                        synchronizer.ProvisionSchema(overwrite);
                    }
                }
            } catch (Exception ex) {
                Log.Error(ex);
                throw;
            }
        }

        public SqlSyncProvider GetSqlSyncProvider(string scopeName) {
            SqlDatabaseSynchronizer scopeSynchronizer;

            lock(_databaseSynchronizersLock) { 
                // string.Equals is ordinal and case-sensitive, so scopeName must match a profile
                // name exactly; the returned provider shares that synchronizer's connection.
                scopeSynchronizer = _databaseSynchronizers
                            .FirstOrDefault(s => s.Scope.Equals(scopeName));
            }

            SqlConnection connection = scopeSynchronizer.LocalConnection;
            return new SqlSyncProvider(scopeName, connection);
        }

        public SqlConnection GetConnectionForScope(string scopeName) {
            return _databaseSynchronizers
                .FirstOrDefault(s => s.Scope.Equals(scopeName))
                .LocalConnection;
        }
    }
}

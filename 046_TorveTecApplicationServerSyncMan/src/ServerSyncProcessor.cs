/*
 * Owns the SQL, file and Redis synchronizers and drives them together. The constructor starts
 * Setup without overwrite on a background task. StartSyncProcess waits for that task, then enables
 * each component with its remote Uri, and StopSyncProcess disables them. Each batch of calls runs
 * every component even after one fails, then reports the failures together.
 */
using System;
using TorveTec.Application.ServerSyncManager.Infrastructure.Common;
using TorveTec.Application.ServerSyncManager.Infrastructure.DatabaseSync;
using TorveTec.Application.ServerSyncManager.Infrastructure.FileSync;
using TorveTec.Application.ServerSyncManager.Infrastructure.RedisSync;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using System.Reflection;
using System.Collections.Generic;

namespace TorveTec.Application.ServerSyncManager {
    public class ServerSyncProcessor {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly Task _setupTask;

        public DatabaseSync DatabaseSync { get; private set; }

        public RedisSynchronizer RedisSync { get; private set; }

        public FileSynchronizer FileSync { get; private set; }

        public ServerSyncProcessor() {
            DatabaseSync = new DatabaseSync();
            RedisSync = new RedisSynchronizer();
            FileSync = new FileSynchronizer();
            _setupTask = Task.Run(() => Setup(overwrite: false));
        }

        public void StartSyncProcess(Dictionary<SyncServiceType, UriBuilder> remoteSyncServiceUri) {
            Log.Info("Waiting for Setup task to complete");
            // A failed Setup surfaces here wrapped in an AggregateException, and nothing gets
            // enabled.
            _setupTask.Wait();
            Log.Info("Setup task complete");

            // File sync runs a full pass synchronously before Redis is enabled, and Redis takes
            // its host from the SqlSyncService entry. A missing dictionary key throws inside its
            // own lambda and is collected like any other failure.
            ExecuteEachAndAggregateExceptions(
                () => DatabaseSync.EnableSynchronization(remoteSyncServiceUri[SyncServiceType.SqlSyncService].Uri),
                () => FileSync.EnableSynchronization(remoteSyncServiceUri[SyncServiceType.FileSyncService].Uri),
                () => RedisSync.EnableSynchronization(remoteSyncServiceUri[SyncServiceType.SqlSyncService].Uri));
        }

        public void StopSyncProcess() {
            ExecuteEachAndAggregateExceptions(
                () => DatabaseSync.DisableSynchronization(),
                () => FileSync.DisableSynchronization(),
                () => RedisSync.DisableSynchronization());
        }

        public void Setup(bool overwrite) {
            ExecuteEachAndAggregateExceptions(
                () => DatabaseSync.Configure(overwrite),
                () => FileSync.Configure(overwrite),
                () => RedisSync.Configure(overwrite));
        }

        /// <summary>
        /// Example: if the second of three actions throws, the first and third still run, and one
        /// AggregateException holding one inner exception is thrown.
        /// </summary>
        private static void ExecuteEachAndAggregateExceptions(params Action[] actions) {
            var exceptions = new List<Exception>();

            foreach (var action in actions) {
                try {
                    action();
                } catch (Exception ex) {
                    Log.Error("Exception thrown", ex);
                    exceptions.Add(ex);
                }
            }

            if (exceptions.Any()) {
                throw new AggregateException(exceptions);
            }
        }
    }
}

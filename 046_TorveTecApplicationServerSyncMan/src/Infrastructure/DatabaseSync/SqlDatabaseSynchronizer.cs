/*
 * Handles one database profile: a local SqlConnection built from the profile's connection string
 * and a sync scope named after the profile. ProvisionSchema describes the profile's tables and
 * applies the scope to the local database, replacing an existing scope only when asked.
 * SynchronizeOnce pairs a local SqlSyncProvider with a proxy for the remote service, runs upload
 * then download, and logs the statistics and any failed change. CleanProvision strips sync
 * provisioning from the whole local store.
 */
using System;
using System.Reflection;
using log4net;
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.SqlServer;
using System.Data.SqlClient;
using TorveTec.Application.ServerSyncManager.Infrastructure.Common;

namespace TorveTec.Application.ServerSyncManager.Infrastructure.DatabaseSync {
    public class SqlDatabaseSynchronizer {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private SyncDBProfile _syncDbProfile;
        private SqlConnection _localConnection;
        private Uri _remoteSyncServiceUri;

        /// <summary>
        /// The parameter shares the field's name, hence this. on the assignment; the connection is
        /// created here but not opened.
        /// </summary>
        public SqlDatabaseSynchronizer(SyncDBProfile _syncDbProfile) {
            _localConnection = new SqlConnection(_syncDbProfile.LocalConnectionUrl);
            this._syncDbProfile = _syncDbProfile;
        }

        public SqlConnection LocalConnection {
            get { return _localConnection; }
        }

        public string Scope {
            get { return _syncDbProfile.ProfileName; }
        }

        public string ProvisionSchema(bool replaceProvision) {
            ProvisionPrimary(_syncDbProfile, replaceProvision);
            return _syncDbProfile.ProfileName;
        }

        public void SynchronizeOnce(Uri remoteSyncServiceUri) {
            Log.InfoFormat("Beginning synchronization of SQL profile: {0}", _syncDbProfile.ProfileName);

            _remoteSyncServiceUri = remoteSyncServiceUri;

            // A fresh orchestrator and local provider are made per call; only the connection is
            // reused across calls.
            SyncOrchestrator syncOrchestrator = new SyncOrchestrator();
            syncOrchestrator.LocalProvider = new SqlSyncProvider(_syncDbProfile.ProfileName, _localConnection);
            try {
                SqlSyncProviderProxy remoteSyncProvider = new SqlSyncProviderProxy(_syncDbProfile.ProfileName, "localhost", _remoteSyncServiceUri);
                remoteSyncProvider.Initialize();
                syncOrchestrator.RemoteProvider = remoteSyncProvider;

            } catch (Exception e) {
                // Remote proxy setup failures are rethrown after logging, so DatabaseSync's
                // per-profile catch records them and moves on to the next profile.
                Log.Warn("Unable to find Remote.", e);
                throw;
            }

            // UploadAndDownload sends local changes before pulling remote ones. The conflict
            // handler is attached to the new local provider on each call, so handlers do not pile
            // up.
            syncOrchestrator.Direction = SyncDirectionOrder.UploadAndDownload;
            ((RelationalSyncProvider)syncOrchestrator.LocalProvider).ApplyChangeFailed += Program_ApplyChangeFailed;

            SyncOperationStatistics statistics = syncOrchestrator.Synchronize();

            Log.InfoFormat("Start Time: {0}", statistics.SyncStartTime);
            Log.InfoFormat("Complete Time: {0}", statistics.SyncEndTime);
            Log.InfoFormat("Total Changes Uploaded: {0}", statistics.UploadChangesTotal);
            Log.InfoFormat("Total Changes Downloaded: {0}", statistics.DownloadChangesTotal);
            // Failed counts are logged as warnings only when non-zero; they do not make the call
            // throw.
            if (statistics.DownloadChangesFailed != 0)
                Log.WarnFormat("Failed Changes Downloaded: {0}", statistics.DownloadChangesFailed);
            if (statistics.UploadChangesFailed != 0)
                Log.WarnFormat("Failed Changes Uploaded: {0}", statistics.UploadChangesFailed);
        }

        /// <summary>
        /// Only logs the conflict details and error; it leaves e.Action as the provider set it.
        /// </summary>
        private void Program_ApplyChangeFailed(object sender, DbApplyChangeFailedEventArgs e) {
            Log.WarnFormat("Conflict Type = {0}, Stage = {1}, LocalChange = {2}, RemoteChange = {3}, Message = {4}",
                e.Conflict.Type, e.Conflict.Stage, e.Conflict.LocalChange, e.Conflict.RemoteChange,
                e.Conflict.ErrorMessage);

            Log.Warn(e.Error);
        }


        private void ProvisionPrimary(SyncDBProfile dbProfile, bool replaceProvision)
        {

            // Each listed table is described from its current schema, read over the local
            // connection, so the tables must already exist there.
            DbSyncScopeDescription scopeDesc = new DbSyncScopeDescription(dbProfile.ProfileName);
            foreach (SyncTable table in dbProfile.SyncTables) {
                DbSyncTableDescription tableDescription = SqlSyncDescriptionBuilder.GetDescriptionForTable(table.Name, _localConnection);
                scopeDesc.Tables.Add(tableDescription);

            }

            SqlSyncScopeProvisioning sscProvisioning = new SqlSyncScopeProvisioning(_localConnection, scopeDesc);

            // When the scope already exists, replaceProvision deprovisions it so it is provisioned
            // again below; without that flag nothing changes.
            if (sscProvisioning.ScopeExists(dbProfile.ProfileName))
            {
                if(replaceProvision) {
                    var syncScopeDeprovisioning = new SqlSyncScopeDeprovisioning(_localConnection);
                    try {
                        syncScopeDeprovisioning.DeprovisionScope(dbProfile.ProfileName);
                    } catch (Exception se) {
                        Log.Error(se);
                        throw;
                    }
                } else {
                    Log.InfoFormat("Provision file {0} already exists, will not create.", dbProfile.ProfileName);
                    return;
                }
            }

            // Add Table
            sscProvisioning.SetCreateTableDefault(DbSyncCreationOption.CreateOrUseExisting);

            // CreateOrUseExisting keeps existing tables and their data; Apply adds the tracking
            // objects the scope needs.
            sscProvisioning.Apply();

        }

        public void CleanProvision() {
            Log.Debug("Removing all provisioning files.");
            SqlSyncScopeDeprovisioning syncScopeDeprovisioning = new SqlSyncScopeDeprovisioning(_localConnection);
            try {
                // DeprovisionStore removes the sync objects of every scope in the database, not
                // only this profile's.
                syncScopeDeprovisioning.DeprovisionStore();
            } catch (Exception se) {
                Log.Error(se);
                throw;
            }
        }
    }
}

using System;

namespace TorveTec.Application.ServerSyncManager.Infrastructure.Common
{
    /// <summary>
    /// One kind of data kept in step with the primary server.
    /// </summary>
    public interface ISyncComponent
    {
        void EnableSynchronization(Uri remoteUri);

        void DisableSynchronization();

        /// <summary>
        /// Prepares the local side; overwrite replaces what an earlier call prepared.
        /// </summary>
        void Configure(bool overwrite);
    }

    public enum SyncServiceType
    {
        SqlSyncService,
        FileSyncService
    }
}

// Stand-in for Microsoft.Synchronization.Data.RelationalSyncProvider (Sync Framework): a database provider that reports rows it cannot apply.
using System;
using System.Data;

namespace Microsoft.Synchronization.Data
{
    public abstract class RelationalSyncProvider : KnowledgeSyncProvider
    {
        public event EventHandler<DbApplyChangeFailedEventArgs> ApplyChangeFailed;

        protected void OnApplyChangeFailed(DbApplyChangeFailedEventArgs args)
        {
            var handler = ApplyChangeFailed;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }

    public enum DbConflictType
    {
        /// <summary>
        /// Only the error case exists in this stub. The Sync Framework also reports row conflicts
        /// such as LocalUpdateRemoteUpdate, which are never raised here.
        /// </summary>
        ErrorsOccurred = 0
    }

    public enum DbSyncStage
    {
        ApplyingInserts = 3,
        ApplyingUpdates = 4
    }

    public class DbSyncConflict
    {
        public DbSyncConflict(DbConflictType type, DbSyncStage stage, DataTable localChange, DataTable remoteChange, string errorMessage)
        {
            Type = type;
            Stage = stage;
            LocalChange = localChange;
            RemoteChange = remoteChange;
            ErrorMessage = errorMessage;
        }

        public DbConflictType Type { get; private set; }

        public DbSyncStage Stage { get; private set; }

        public DataTable LocalChange { get; private set; }

        public DataTable RemoteChange { get; private set; }

        public string ErrorMessage { get; private set; }
    }

    /// <summary>
    /// Unlike the Sync Framework class, these args have no Action to set. A handler here can only
    /// observe the failure and cannot ask for a retry or a forced write.
    /// </summary>
    public class DbApplyChangeFailedEventArgs : EventArgs
    {
        public DbApplyChangeFailedEventArgs(DbSyncConflict conflict, Exception error)
        {
            Conflict = conflict;
            Error = error;
        }

        public DbSyncConflict Conflict { get; private set; }

        public Exception Error { get; private set; }
    }
}

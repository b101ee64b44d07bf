// Stand-in for the Sync Framework provider bases (Microsoft.Synchronization): a provider hands out its rows and applies another's.
using System.Data;

namespace Microsoft.Synchronization
{
    public abstract class SyncProvider
    {
    }

    public enum SyncProviderPosition
    {
        Unknown = 0,
        Local = 1,
        Remote = 2
    }

    /// <summary>
    /// Plain form of the knowledge-based provider: the changes are the scope's rows, one DataTable a
    /// table with its primary key set, and the destination applies them as inserts or updates.
    /// </summary>
    public abstract class KnowledgeSyncProvider : SyncProvider
    {
        public abstract void BeginSession(SyncProviderPosition position);

        public abstract DataSet GetChanges();

        public abstract void ApplyChanges(DataSet changes, SyncSessionStatistics sessionStatistics);

        public abstract void EndSession();
    }

    public class SyncSessionStatistics
    {
        public uint ChangesApplied { get; set; }

        public uint ChangesFailed { get; set; }
    }
}

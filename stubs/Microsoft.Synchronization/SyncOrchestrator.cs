// Stand-in for Microsoft.Synchronization.SyncOrchestrator (Sync Framework): runs one upload and/or download between two providers.
using System;
using System.Data;
using System.Linq;

namespace Microsoft.Synchronization
{
    public enum SyncDirectionOrder
    {
        Upload = 0,
        Download = 1,
        UploadAndDownload = 2,
        DownloadAndUpload = 3
    }

    public class SyncOperationStatistics
    {
        public DateTime SyncStartTime { get; internal set; }
        public DateTime SyncEndTime { get; internal set; }
        public int UploadChangesTotal { get; internal set; }
        public int UploadChangesApplied { get; internal set; }
        public int UploadChangesFailed { get; internal set; }
        public int DownloadChangesTotal { get; internal set; }
        public int DownloadChangesApplied { get; internal set; }
        public int DownloadChangesFailed { get; internal set; }
    }

    public class SyncOrchestrator
    {
        public SyncOrchestrator()
        {
            Direction = SyncDirectionOrder.Upload;
        }

        public SyncProvider LocalProvider { get; set; }

        public SyncProvider RemoteProvider { get; set; }

        public SyncDirectionOrder Direction { get; set; }

        /// <summary>
        /// Upload sends the local rows to the remote provider, download the remote rows to the local one.
        /// </summary>
        public SyncOperationStatistics Synchronize()
        {
            var local = LocalProvider as KnowledgeSyncProvider;
            var remote = RemoteProvider as KnowledgeSyncProvider;
            if (local == null || remote == null)
            {
                throw new InvalidOperationException("LocalProvider and RemoteProvider must both be set to KnowledgeSyncProvider instances.");
            }

            var statistics = new SyncOperationStatistics { SyncStartTime = DateTime.Now };
            local.BeginSession(SyncProviderPosition.Local);
            try
            {
                remote.BeginSession(SyncProviderPosition.Remote);
                try
                {
                    bool uploadFirst = Direction != SyncDirectionOrder.Download && Direction != SyncDirectionOrder.DownloadAndUpload;
                    bool upload = Direction != SyncDirectionOrder.Download;
                    bool download = Direction != SyncDirectionOrder.Upload;
                    if (upload && uploadFirst) Upload(local, remote, statistics);
                    if (download) Download(local, remote, statistics);
                    if (upload && !uploadFirst) Upload(local, remote, statistics);
                }
                finally
                {
                    remote.EndSession();
                }
            }
            finally
            {
                local.EndSession();
            }
            statistics.SyncEndTime = DateTime.Now;
            return statistics;
        }

        private static void Upload(KnowledgeSyncProvider local, KnowledgeSyncProvider remote, SyncOperationStatistics statistics)
        {
            var session = new SyncSessionStatistics();
            statistics.UploadChangesTotal += Transfer(local, remote, session);
            statistics.UploadChangesApplied += (int)session.ChangesApplied;
            statistics.UploadChangesFailed += (int)session.ChangesFailed;
        }

        private static void Download(KnowledgeSyncProvider local, KnowledgeSyncProvider remote, SyncOperationStatistics statistics)
        {
            var session = new SyncSessionStatistics();
            statistics.DownloadChangesTotal += Transfer(remote, local, session);
            statistics.DownloadChangesApplied += (int)session.ChangesApplied;
            statistics.DownloadChangesFailed += (int)session.ChangesFailed;
        }

        private static int Transfer(KnowledgeSyncProvider source, KnowledgeSyncProvider destination, SyncSessionStatistics session)
        {
            DataSet changes = source.GetChanges();
            destination.ApplyChanges(changes, session);
            // The total counts every row the source returned, not only rows changed since the last
            // sync, because the providers here track no changes.
            return changes.Tables.Cast<DataTable>().Sum(table => table.Rows.Count);
        }
    }
}

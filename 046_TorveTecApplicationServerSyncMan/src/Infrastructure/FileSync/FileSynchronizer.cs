/*
 * Mirrors files from a remote file transfer service into a fixed application folder under Program
 * Files, in one pass per EnableSynchronization call. Under a lock it fetches a map of file info to
 * checksum and skips entries whose paths fall outside the folder. It downloads only files that are
 * missing locally or whose checksum differs, and restores their timestamps. Finally it deletes
 * local files the service says it lacks. A failure on one file is logged and the pass continues;
 * other errors are logged and rethrown. Disabling and configuring only log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using System.Reflection;
using System.Linq;
using TorveTec.Application.ServerSyncManager.FileTransferService;
using TorveTec.Application.ServerSyncManager.Infrastructure.Common;
using TorveTec.Application.ServerSyncManager.Infrastructure.Exceptions;

namespace TorveTec.Application.ServerSyncManager.Infrastructure.FileSync {
    public class FileSynchronizer : ISyncComponent {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly string programFilesLocation = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        private static readonly string applicationDirectoryLocation = programFilesLocation + @"\Custom Business Solutions\CyvoFen Order Entry";
        public DateTimeOffset? LastSyncTime { get; private set; }

        private object _lock = new object();
        
        public void EnableSynchronization(Uri remoteUri) {
            lock (_lock) {
                try {
                    // Endpoint settings come from the named configuration entry, with the address
                    // replaced by remoteUri; disposing the client closes it after the deletions.
                    using (var client = new FileTransferClient("StreamedEnabledBinding_IFileTransfer", remoteUri.AbsoluteUri)) {
                        foreach (var primaryFile in client.GetSyncFiles()) {

                            try
                            {
                                // The remote path is used unchanged as the local path, so primary
                                // and backup must share the same folder layout.
                                var destinationFileLocation = primaryFile.Key.Path;
                                // Both checks run on GetFullPath results, so a path like
                                // folder\..\other.dll that climbs out of the folder is skipped.
                                if (!IsInsideApplicationDirectory(destinationFileLocation) || !IsInsideApplicationDirectory(primaryFile.Key.DirectoryName))
                                {
                                    Log.WarnFormat("Skipping file outside of application directory: {0}", destinationFileLocation);
                                    continue;
                                }
                                MakeSureDirectoryExists(primaryFile.Key.DirectoryName);

                                // Value holds the remote checksum; an identical local file is left
                                // untouched, timestamps included.
                                if (FileInSourceAndDestinationHaveSameChecksum(destinationFileLocation, primaryFile.Value))
                                    continue;

                                string DestinationFile;
                                // FileMode.Create truncates an existing file or makes a new one.
                                using (var Destination = new FileStream(destinationFileLocation, FileMode.Create))
                                {
                                    Log.InfoFormat("Trying to retrive and save file: {0}", primaryFile.Key.ToString());
                                    client.GetFile(primaryFile.Key.Path).CopyTo(Destination);
                                    DestinationFile = destinationFileLocation;

                                    Log.InfoFormat("Copied file from proxy {0} to backup {1}", primaryFile.Key.Path, destinationFileLocation);
                                }

                                // Set after the using block has closed the stream, so no later
                                // write changes them.
                                File.SetCreationTime(DestinationFile, primaryFile.Key.CreationTime);
                                File.SetLastWriteTime(DestinationFile, primaryFile.Key.LastWriteTime);
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex);
                            }                            
                        }

                        // Runs only after the download loop, on the same client, and before
                        // LastSyncTime moves; an exception here skips that update.
                        DeleteFilesOnBackupThatDoNotExistInPrimary(client);
                        LastSyncTime = DateTimeOffset.Now;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    throw ex;
                }
            }
            Log.InfoFormat("File sync already in progress, waiting for job to finish.");
        }

        private void DeleteFilesOnBackupThatDoNotExistInPrimary(FileTransferClient client) {
            var applicationDirectory = applicationDirectoryLocation;

            MakeSureDirectoryExists(applicationDirectory);
            // Each local file costs one FileExists call with its local full path, and a false
            // answer deletes it. The folder is created first because GetFiles throws on a missing
            // directory.
            foreach (var file in Directory.GetFiles(applicationDirectory, "*.*", SearchOption.AllDirectories)) {
                if (client.FileExists(@file)) continue;

                File.Delete(@file);
                Log.InfoFormat("Deleted file {0} on backup machine", file);
            }
        }

        private static bool IsInsideApplicationDirectory(string location) {
            // Null or empty input is rejected before GetFullPath, which would throw on it. A file
            // directly in the folder has a DirectoryName equal to the base, which the equality
            // branch accepts. Matching ignores case, as Windows paths do.
            if (string.IsNullOrEmpty(location))
                return false;

            // Trailing separators are trimmed so "dir\" equals "dir". Adding the separator before
            // StartsWith keeps a sibling like "CyvoFen Order Entry2" from matching.
            var baseDirectory = Path.GetFullPath(applicationDirectoryLocation).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var fullLocation = Path.GetFullPath(location).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            return string.Equals(fullLocation, baseDirectory, StringComparison.OrdinalIgnoreCase)
                || fullLocation.StartsWith(baseDirectory + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        private bool FileInSourceAndDestinationHaveSameChecksum(string destinationFileLocation, byte[] sourceCheckSum) {
            bool haveSameChecksum = false;
            // A missing local file yields false, which triggers a download; otherwise the
            // checksums are compared byte by byte.
            if (File.Exists(destinationFileLocation)) {
                var backupCheckSum = Common.Utils.GetCheckSum(destinationFileLocation);
                if (backupCheckSum.SequenceEqual(sourceCheckSum))
                    return haveSameChecksum = true;
            }

            return haveSameChecksum;
        }

        private void MakeSureDirectoryExists(string directoryLocation) {
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(directoryLocation)) {
                Log.InfoFormat("Creating directory {0}", directoryLocation);
                Directory.CreateDirectory(directoryLocation);
            }
        }

        /// <summary>
        /// Nothing to stop, because synchronization runs only while EnableSynchronization executes.
        /// </summary>
        public void DisableSynchronization() {
            Log.InfoFormat("Method called. No implementation needed");
        }


        public void Configure(bool overwrite) {
            Log.InfoFormat("Method called. No implementation needed");
        }
    }
}

/*
 * Serves a fixed set of folders under Program Files to remote callers. GetSyncFiles scans each
 * folder and maps every file's metadata to its checksum. It then drops files whose path ends with
 * an excluded suffix, restores listed include files from that folder's unfiltered scan, and
 * finally stamps a last-connected time in Redis. GetFile opens a read stream only for existing
 * files that lie under one of the same folders. The folder list is rebuilt on each call, so
 * nothing is cached between calls.
 */
using TorveTec.Infrastructure.Storage;
using Renrotec.Common;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TorveTec.Application.FileSyncServices
{

    public class FileTransfer : IFileTransfer
    {
        public Dictionary<SyncFileInfo, byte[]> GetSyncFiles()
        {
            List<SyncFolder> syncFolders = GetSyncFolders();
            Dictionary<SyncFileInfo, byte[]> fileCheckSums = new Dictionary<SyncFileInfo, byte[]>();
            foreach (SyncFolder folder in syncFolders)
            {
                // Holds this folder's full scan before exclusion, so the include step below can
                // still find checksums for files the exclusions removed.
                Dictionary<SyncFileInfo, byte[]> clientCheckSums = new Dictionary<SyncFileInfo, byte[]>();
                // A missing folder contributes nothing and raises no error.
                if (Directory.Exists(folder.Path))
                {
                    foreach (string file in Directory.GetFiles(folder.Path, "*.*", folder.SearchOption))
                    {
                        byte[] checkSum = TorveTec.Application.ServerSyncManager.Infrastructure.Common.Utils.GetCheckSum(file);
                        SyncFileInfo syncFileInfo = new SyncFileInfo(new FileInfo(file));
                        fileCheckSums.Add(syncFileInfo, checkSum);
                        clientCheckSums.Add(syncFileInfo, checkSum);
                    }

                    foreach (string excludePattern in folder.ExcludedPatters)
                    {
                        // The match is a case-insensitive suffix test on the path, so ".DLL" is
                        // dropped by ".dll". The keys are copied to a list first because removing
                        // entries while enumerating the dictionary would throw.
                        foreach (SyncFileInfo syncFileInfo in fileCheckSums.Where(
                            x => x.Key.Path.ToString().EndsWith(excludePattern, true, null)).Select(x => x.Key).ToList())
                        {
                            fileCheckSums.Remove(syncFileInfo);
                        }
                    }

                    foreach (string includeFile in folder.IncludedFiles)
                    {
                        FileInfo file = new FileInfo(includeFile);
                        SyncFileInfo tempSyncFile = new SyncFileInfo(file);
                        // Lookup is an exact, case-sensitive string match against paths as
                        // Directory.GetFiles returned them. If nothing matches, FirstOrDefault
                        // gives a default pair whose Key is null and the include is skipped.
                        // Example: settings.config in the install root is removed by ".config" and
                        // comes back here with its checksum.
                        KeyValuePair<SyncFileInfo, byte[]> checkSum = clientCheckSums.FirstOrDefault(t => t.Key.Path.ToString() == tempSyncFile.Path);
                        if (checkSum.Key != null)
                        {
                            if (!fileCheckSums.Any(x => x.Key == tempSyncFile))
                            {
                                fileCheckSums.Add(tempSyncFile, checkSum.Value);
                            }
                        }
                    }
                }
            }

            // Runs only after every folder was scanned without throwing; the Redis write is
            // fire-and-forget, so a failure there does not reach the caller.
            UpdateLastConnectedTime();
            return fileCheckSums;
        }

        public Stream GetFile(string file)
        {
            try
            {
                
                // A missing file yields null rather than an exception.
                if (!File.Exists(file.ToString()))
                {
                    return null;
                }
                string fullPath = Path.GetFullPath(file.ToString());
                // The path is normalised first, so ".." segments that climb out of a sync folder
                // resolve outside it and the request gets null.
                if (!GetSyncFolders().Any(f => IsInFolder(fullPath, f.Path)))
                {
                    return null;
                }
                // FileShare.ReadWrite lets other processes keep the file open for writing while it
                // streams; the caller owns the returned stream and must dispose it.
                Stream streamFile = File.Open(file.ToString(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                return streamFile;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool FileExists(string file)
        {
            return File.Exists(file);
        }

        private static bool IsInFolder(string fullPath, string folder)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds a fresh list on each call. The install root is scanned at top level only, with
        /// binaries and config dropped but settings.config kept. Four subfolders are scanned at top
        /// level, and MediaLibrary is scanned recursively.
        /// </summary>
        private List<SyncFolder> GetSyncFolders()
        {
            List<SyncFolder> syncFolders = new List<SyncFolder>();
            string programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

            syncFolders.Add(new SyncFolder
            {
                Path = programFilesPath + @"\Custom Business Solutions\CyvoFen Order Entry",
                ExcludedPatters = new List<string> { ".exe", ".dll", ".config", ".pdb", ".xml" },
                IncludedFiles = new List<string> { programFilesPath + @"\Custom Business Solutions\CyvoFen Order Entry" + @"\" + @"settings.config" }
            });


            syncFolders.Add(new SyncFolder
            {
                Path = programFilesPath + @"\Custom Business Solutions\CyvoFen Order Entry" + @"\" + @"Data"
            });

            syncFolders.Add(new SyncFolder
            {
                Path = programFilesPath + @"\Custom Business Solutions\CyvoFen Order Entry" + @"\" + @"Database"
            });
            syncFolders.Add(new SyncFolder
            {
                Path = programFilesPath + @"\Custom Business Solutions\CyvoFen Order Entry" + @"\" + @"Sessions"
            });
            syncFolders.Add(new SyncFolder
            {
                Path = programFilesPath + @"\Custom Business Solutions\CyvoFen Order Entry" + @"\" + @"TimeCards"
            });
            syncFolders.Add(new SyncFolder
            {
                Path = programFilesPath + @"\Custom Business Solutions\CyvoFen Order Entry" + @"\" + @"MediaLibrary",
                SearchOption = SearchOption.AllDirectories
            });

            return syncFolders;
        }

        private void UpdateLastConnectedTime()
        {
            // Stores UTC ticks under the redundancy-backup key, overwriting any earlier value
            // because of When.Always.
            long utcNow = DateTimeOffset.UtcNow.UtcTicks;
            RedisKey lastUpdatedRedisKey = RedisKeys.RedundancyBackupLastConnectedTicks();
            Redis.Multiplexer.GetDatabase().StringSet(lastUpdatedRedisKey, utcNow, null, When.Always, CommandFlags.FireAndForget);
        }
    }

}

/*
 * Keeps cached data as one text file per CacheType, named after the enum member plus .txt, in a
 * sessions folder beside the executing assembly. Every path is built through GetCacheDirectory,
 * which also creates that folder when it is missing. Save copies any existing file to a
 * timestamped .bak file and deletes the original. It then writes the new text, restores the backup
 * if the write fails, and calls PurgeOldFiles to trim backups to the configured maximum. Read and
 * ReadTimestamp return empty text or DateTime.MinValue for a missing file, and Purge and
 * PurgeMenus delete live files but leave backups.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using System.Xml.Schema;
using System.Collections.Generic;
using System.IO;
using log4net;
using Renrotec.Common.Utils;
using Renrotec.DAL.Configuration;

namespace Renrotec.CacheManagement
{
    public class FileCache
    {
        /// <summary>
        /// Logger named after the declaring type, found by reflection when the type initializes, so
        /// its output is tagged with this class.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Each member name doubles as a file name: JsonTeamData is stored as JsonTeamData.txt, so
        /// renaming a member leaves its existing file unread.
        /// </summary>
        public enum CacheType
        {
            JsonMenuData,
            JsonFlatMenuData,
            XmlMenuData,
            XmlFlatMenuData,
            XmlWebMenuData,
            JsonUnavailableItemData,
            JsonTrainingUserData,
            JsonGuestFacingState,
            JsonSiteOpenState,
            JsonTeamData,
            JsonLaborSchedule,
            CALSAVOJsonData,
            JsonStockLevelData,
            JsonDrawerAssignmentData
        }

        public enum ServerMode
        {
            StoreServer,
            WebServer
        }
       
        /// <summary>
        /// Helper method for determining if all the files in the file cache exist, based on the ServerMode.
        /// For the Web server, must have 2 files: the Xml and the Json menu data.
        /// For the StoreServer, only Json is supported.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static bool HasFileCache(ServerMode mode, CacheType _cacheType = CacheType.JsonFlatMenuData)
        {
            bool hasCache = false;
            // Only these two types are checked by their own file; for every other type the
            // argument is ignored and mode decides, so HasFileCache(StoreServer,
            // CacheType.XmlMenuData) checks JsonFlatMenuData.txt.
            if (_cacheType == CacheType.JsonLaborSchedule || _cacheType == CacheType.CALSAVOJsonData)
            {
                hasCache = CacheFileExists(_cacheType);
            }
            else
            {
                // A mode value outside the two named members matches no case and leaves hasCache
                // false.
                switch (mode)
                {
                    case ServerMode.StoreServer:
                        hasCache = CacheFileExists(CacheType.JsonFlatMenuData);
                        break;
                    case ServerMode.WebServer:
                        // Both files must exist; if either one is missing the result is false.
                        hasCache = (CacheFileExists(CacheType.XmlMenuData) && CacheFileExists(CacheType.JsonMenuData));
                        break;
                }
            }

            return hasCache;
        }

        public static bool CacheFileExists(CacheType type)
        {
            string filePath = Path.Combine(GetCacheDirectory(), string.Format("{0}.txt", type.ToString()));

            return File.Exists(filePath);
        }

        
        public static void CacheFileCreate(CacheType type)
        {
            string filePath = Path.Combine(GetCacheDirectory(), string.Format("{0}.txt", type.ToString()));

            // File.Create makes a zero-length file, truncating one that already exists, and Close
            // releases the handle at once so later reads and writes are not blocked.
            File.Create(filePath).Close();
        }

        public static void Save(CacheType type, string data)
        {
            string filePath = Path.Combine(GetCacheDirectory(), string.Format("{0}.txt", type.ToString()));
            // Eighteen digits down to ten-thousandths of a second, so name order follows time
            // order; two saves within the same tick share a name, and the later copy overwrites
            // the earlier one.
            string timestamp = DateTime.Now.ToString("yyyyMMddHHmmssffff");

            // Get a FileInfo for the existing file
            FileInfo fileInfo = new FileInfo(filePath);
            string backup = string.Empty;

            // If the file already exists, rename it to incorporate a timestamp.
            if (fileInfo.Exists)
            {
                // filePath is already absolute, so Path.Combine returns the second argument
                // unchanged and the backup is the full cache path followed by .bak and the
                // timestamp, the form the purge pattern at the end of Save matches.
                backup = Path.Combine(fileInfo.DirectoryName, string.Format("{0}.bak{1}", filePath, timestamp));
                File.Copy(filePath, backup, overwrite: true);
                Log.DebugFormat("Backup file created {0} -> {1}", filePath, backup);

                // The live file is removed before writing, so an empty data argument leaves no
                // cache file at all and CacheFileExists then reports false.
                File.Delete(filePath);
            }

            // Don't write the file if there's nothing to write
            if (data != string.Empty)
            {
                try
                {
                    // Write to the new file
                    using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        using (var sw = new StreamWriter(fs))
                        {
                            sw.Write(data);
                            fs.Flush();
                        }
                    }
                    Log.DebugFormat("Data streamed to {0}.", filePath);
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Error streaming data to new file {0}. Rolling back. Exception {1}", filePath, ex);
                    // backup is set only when a previous file existed, so a failed first write
                    // restores nothing and leaves no cache file.
                    if (File.Exists(backup))
                    {
                        File.Copy(backup, filePath, overwrite: true);
                    }
                }
            }
            else
            {
                Log.DebugFormat("No data was provided for {0}. No file streamed.", filePath);
            }

            // Clean up old sessions.
            PurgeOldFiles(fileInfo.DirectoryName, string.Format("{0}.bak*", fileInfo.Name), ApplicationSettings.MaxCacheVersions);
        }


        /// <summary>
        /// Deletes matching files oldest first by creation time until at most maxVersions remain,
        /// rescanning the directory after each deletion. Entries in ignoreFiles are compared as
        /// whole strings with the paths Directory.GetFiles returns and are neither counted nor
        /// deleted. Example: with maxVersions 3 and five matching backups, the loop runs twice and
        /// removes the two oldest. Any exception, including a failed delete, is logged and ends the
        /// purge without rethrowing.
        /// </summary>
        public static void PurgeOldFiles(string purgePath, string fileSpecification, int maxVersions, List<string> ignoreFiles = null)
        {
            Log.DebugFormat("Performing file purge. purgePath={0}, fileSpecification={1}, maxVersions={2}, ignoreFiles={3}", purgePath, fileSpecification, maxVersions, (ignoreFiles != null) ? string.Join(", ", ignoreFiles.ToArray()) : "no ignored files");
            try
            {
                // Get all the backup files in the directory.
                string[] sessions = Directory.GetFiles(purgePath, fileSpecification, SearchOption.TopDirectoryOnly);
            
                // If there's supposed to be a list of files we should ignore, leave those out.
                if (ignoreFiles != null) { sessions = sessions.Where(f => !ignoreFiles.Contains(f)).ToArray(); }

                // Clean up old files.
                while (sessions.Count() > maxVersions)
                {
                    List<FileInfo> oldestFiles = new List<FileInfo>();
                    DateTime[] dateValues = new DateTime[sessions.Length];

                    // Array.Sort below reorders sessions in step with these creation times, so
                    // sessions[0] becomes the oldest file.
                    for (int index = 0; index < sessions.Length; index++)
                    {
                        oldestFiles.Add(new FileInfo(sessions[index]));
                        dateValues[index] = oldestFiles[index].CreationTime;
                    }

                    // Sort files by creation time
                    Array.Sort(dateValues, sessions);

                    // Remove the oldest session
                    Log.DebugFormat("Purging oldest backup file {0}", sessions[0]);
                    File.Delete(sessions[0]);

                    // Gather files again, ignoring the ignored ones.
                    sessions = Directory.GetFiles(purgePath, fileSpecification, SearchOption.TopDirectoryOnly);
                    if (ignoreFiles != null) { sessions = sessions.Where(f => !ignoreFiles.Contains(f)).ToArray(); }
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Error purging oldest backup file. {0}", ex);
            }
        }

        /// <summary>
        /// For code convenience, the string is returned by the method.  Keep in mind that this could be an Xml or Json string.
        /// </summary>
        /// <param name="type">Which type of cache file are we retrieving.</param>
        /// <returns></returns>
        public static string Read(CacheType type)
        {
            // Both a missing file and a logged I/O error give an empty string; text is appended
            // only after ReadToEnd completes, so partial content is never returned.
            if (!CacheFileExists(type)) return string.Empty;

            StringBuilder sb = new StringBuilder();
            try
            {
                string fullPath = Path.Combine(GetCacheDirectory(), string.Format("{0}.txt", type.ToString()));

                Log.InfoFormat("Reading File Cache:  {0}", fullPath);

                using (var fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
                {
                    using (var sr = new StreamReader(fs))
                    {
                        sb.Append(sr.ReadToEnd());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }


            return sb.ToString();
        }

        /// <summary>
        /// Method for retrieving the timestamp for when the underlying file was written.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static DateTime ReadTimestamp(CacheType type)
        {
            // MinValue lets callers tell a missing or unreadable file from a real write time.
            if (!CacheFileExists(type)) return DateTime.MinValue;

            DateTime timestamp = DateTime.MinValue;

            try
            {
                string fullPath = Path.Combine(GetCacheDirectory(), string.Format("{0}.txt", type.ToString()));
                Log.InfoFormat("Reading File Cache:  {0}", fullPath);
                FileInfo fi = new FileInfo(fullPath);
                // LastWriteTime is in local time.
                timestamp = fi.LastWriteTime;
            }
            catch (Exception ex)
            {
                timestamp = DateTime.MinValue;
                Log.Error(ex);
            }


            return timestamp;
        }

        /// <summary>
        /// Deletes only the five menu types; backups and all other cache types stay.
        /// </summary>
        public static void PurgeMenus()
        {
            Purge(CacheType.JsonFlatMenuData);
            Purge(CacheType.JsonMenuData);
            Purge(CacheType.XmlFlatMenuData);
            Purge(CacheType.XmlMenuData);
            Purge(CacheType.XmlWebMenuData);
        }

        public static void Purge(CacheType type)
        {
            string filePath = Path.Combine(GetCacheDirectory(), string.Format("{0}.txt", type.ToString()));

            // A missing file is skipped, and .bak backups of this type are not touched.
            if (File.Exists(filePath)) File.Delete(filePath);
        }

        public static string GetCacheDirectory()
        {
            // Every path helper calls this method, so a failed location lookup throws
            // ApplicationException out of CacheFileExists, Save, Purge and the rest, and each call
            // may create the folder.
            string baseDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (string.IsNullOrEmpty(baseDirectory)) throw new ApplicationException("Reflection failed to get assembly location");

            // SessionsFolder is resolved against the assembly's folder, and GetFullPath normalizes
            // segments such as .. in the setting.
            string fullPath = Path.GetFullPath(Path.Combine(baseDirectory, ApplicationSettings.SessionsFolder));

            if (!Directory.Exists(fullPath)) Directory.CreateDirectory(fullPath);

            return fullPath;
        }

        public static string GetLogDirectory()
        {
            string baseDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (string.IsNullOrEmpty(baseDirectory)) throw new ApplicationException("Reflection failed to get assembly location");

            // Same resolution as GetCacheDirectory, but with a fixed folder named log.
            string fullPath = Path.GetFullPath(Path.Combine(baseDirectory, "log"));

            if (!Directory.Exists(fullPath)) Directory.CreateDirectory(fullPath);

            return fullPath;
        }


   }
}

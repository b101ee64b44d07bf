/*
 * Manages the scratch folders under the user's temp directory and keeps per-notification rollback
 * copies of deployed files. It names payload files and checks that a file exists and is not empty.
 * It also restores rollback copies through the service proxy and purges old directories and files
 * by creation time. The scratch, ActiveCALSAVO and Rollback paths are static getters that rebuild
 * and create their folder on every access, so no path is cached. SetRollbackFile has to run before
 * a change for RollbackFromNotificationId to find anything, and DataPackageCleanup later trims
 * those rollback folders down to the newest thirty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using TorveTec.Domain.Model;
using TorveTec.Infrastructure.ServiceAgent.RENROTEC;
using ClientProxy = TorveTec.Infrastructure.ServiceAgent.RENROTEC.ClientProxy;
using TorveTec.Infrastructure.ServiceAgent.MELVAVEL;
using IntegrationTypes = TorveTec.Infrastructure.ServiceAgent.MELVAVEL.IntegrationTypes;
using log4net;
using TorveTec.Infrastructure.Storage.TorveTec.UnitOfWork;
using TorveTec.Infrastructure.Storage;
using TorveTec.Infrastructure.Storage.TorveTec.Repositories;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;


namespace TorveTec.Domain.Model.Aggregates.FileIOAggregate
{
    public class FileManager
    {
        /// <summary>
        /// A single logger shared by the static path getters, the static file purge and the
        /// instance methods.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Properties
        public string RenrotecCALSAVOPath { get; set; }

        /// <summary>
        /// Each get rebuilds the path from the temp folder, creates it when missing and returns it
        /// with a trailing separator. Any failure is logged here and then rethrown to the caller.
        /// </summary>
        public static string ScratchDirectoryPath
        {
            get
            {
                string scrartchPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), @"Sample Vendor\TorveTec\scratch\");

                try
                {
                    if (!Directory.Exists(scrartchPath))
                    {
                        Directory.CreateDirectory(scrartchPath);
                    }
                    // A second check turns a creation that failed without throwing into a
                    // DirectoryNotFoundException, which the catch below logs and rethrows.
                    if (!Directory.Exists(scrartchPath))
                    {
                        throw new DirectoryNotFoundException(string.Format("Unable to create scratch directory {0}.", scrartchPath));
                    }
                }
                catch (Exception exp)
                {
                    Log.Error(exp);
                    // A bare throw keeps the original stack trace after logging, so callers still
                    // see the real failure.
                    throw;
                }

                return scrartchPath;
            }
        }

        /// <summary>
        /// Each access creates scratch\ActiveCALSAVO if missing. Unlike ScratchDirectoryPath, failures
        /// are not logged here.
        /// </summary>
        public static string ScratchDirectoryActiveCALSAVOPath
        {
            get
            {
                // Reading ScratchDirectoryPath here also creates the parent scratch folder, so
                // this getter builds both levels as needed.
                string activeCALSAVOScratchDirectory = System.IO.Path.Combine(ScratchDirectoryPath, @"ActiveCALSAVO");
                if (!Directory.Exists(activeCALSAVOScratchDirectory))
                {
                    Directory.CreateDirectory(activeCALSAVOScratchDirectory);
                }
                return activeCALSAVOScratchDirectory;
            }
        }

        /// <summary>
        /// Reading this walks three getters in turn (scratch, ActiveCALSAVO, Rollback), creating
        /// any missing level. SetRollbackFile writes under this root, RollbackFromNotificationId
        /// reads from it, and DataPackageCleanup purges it.
        /// </summary>
        public static string ScratchDirectoryRollbackPath
        {
            get
            {
                string rollbackScratchDirectory = System.IO.Path.Combine(ScratchDirectoryActiveCALSAVOPath, @"Rollback");
                if (!Directory.Exists(rollbackScratchDirectory))
                {
                    Directory.CreateDirectory(rollbackScratchDirectory);
                }
                return rollbackScratchDirectory;
            }
        }
        
        /// <summary>
        /// Builds a per-notification folder directly under scratch, not under Rollback, named by
        /// the Guid's default hyphenated text. It uses the same create, verify, log and rethrow
        /// pattern as ScratchDirectoryPath.
        /// </summary>
        public string ScratchNotificationDirectoryPath(Guid notificationId)
        {
            string notificationScratchDirectory = System.IO.Path.Combine(ScratchDirectoryPath, notificationId.ToString());

            try
            {
                if (!Directory.Exists(notificationScratchDirectory))
                {
                    Directory.CreateDirectory(notificationScratchDirectory);
                }
                if (!Directory.Exists(notificationScratchDirectory))
                {
                    throw new DirectoryNotFoundException(string.Format("Unable to create scratch directory {0}.", notificationScratchDirectory));
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp);
                throw;
            }
                
            return notificationScratchDirectory;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Only the CALSAVO case looks at dataType. Every other content type ignores it, so two
        /// data types of the same content type give the same name.
        /// </summary>
        public string GetScratchPayloadFileName(Guid payloadId, IntegrationTypes.PublishNotificationTypes contentType, IntegrationTypes.DataTypes dataType)
        {
            // Example: a Database payload of an CALSAVO notification gives "{payloadId}-RENROTEC.calsavo".
            // An unlisted content type gives "{payloadId}-{enum name}.json".
            string fileName = string.Format("{0}-", payloadId);
      
            switch (contentType)
            {
                case IntegrationTypes.PublishNotificationTypes.CALSAVO:
                    // Any data type other than Database, not just the cache type, falls to the
                    // JSON menu cache name.
                    if (dataType == IntegrationTypes.DataTypes.Database)
                    {
                        fileName += "RENROTEC.calsavo";
                    }
                    else
                    {
                        //RenrotecCache
                        fileName += "JSONMenuCache.json";
                    }
                    break;
                case IntegrationTypes.PublishNotificationTypes.LaborSchedule:
                    fileName += "JSONLaborScheduleCache.json";
                    break;
                case IntegrationTypes.PublishNotificationTypes.MediaFile:
                    fileName += "Media.zip";
                    break;
                default:
                    fileName += string.Format("{0}.json", contentType);
                    break;
            }
            return fileName;
        }

        /// <summary>
        /// Copies the file, under its own name, into Rollback\{notificationId}. It never throws: a
        /// missing source, an invalid path or a failed copy is only logged, and the caller cannot
        /// tell whether a copy was made.
        /// </summary>
        public void SetRollbackFile(Guid notificationId, string filePath)
        {
            Log.DebugFormat("SetRollbackFile called notificationId = {0}, filePath = {1}", notificationId, filePath);
            try
            {
                FileInfo fi = new FileInfo(filePath);
                // When the source is missing, no notification folder is created and nothing is
                // copied.
                if (fi.Exists)
                {
                    string notificationDirectory = System.IO.Path.Combine(ScratchDirectoryRollbackPath, notificationId.ToString());
                    if (!Directory.Exists(notificationDirectory))
                    {
                        Directory.CreateDirectory(notificationDirectory);
                    }
                    string destinationFilePath = System.IO.Path.Combine(notificationDirectory, fi.Name);
                    Log.DebugFormat("Copying rollback copy of {0} to {1}", filePath, destinationFilePath);

                    try
                    {
                        // The first copy for a notification wins. A later call with the same file
                        // name leaves the earlier copy in place, so the rollback keeps the version
                        // taken before the first change.
                        if (!File.Exists(destinationFilePath))
                        {
                            File.Copy(filePath, destinationFilePath, true);    
                        }
                    }
                    catch (Exception exp)
                    {
                        Log.ErrorFormat("Unable to set rollback file. {0}", exp);
                    }
                }
                else
                {
                    Log.ErrorFormat("Source file {0} does not exist.", filePath);
                }
            }
            catch (ArgumentException argExp)
            {
                // FileInfo throws ArgumentException for an empty or malformed path, and that case
                // is logged separately from other failures.
                Log.ErrorFormat("SetRollbackFile failed due to invalid path. {0}", argExp);
            }
            catch(Exception exp)
            {
                Log.ErrorFormat("SetRollbackFile failed. {0}", exp);
            }
        }

        /// <summary>
        /// Restores every file in the notification's rollback folder by its name: two JSON cache
        /// files, any .calsavo database, the media zip and the labor schedule. Each file is pushed
        /// back through the service proxy or the media manager. Throws DirectoryNotFoundException
        /// when the folder is gone, for example after the cleanup has purged it.
        /// </summary>
        public void RollbackFromNotificationId(Guid notificationId)
        {
            string notificationRollbackDirectory = System.IO.Path.Combine(ScratchDirectoryRollbackPath, notificationId.ToString());

            if (!Directory.Exists(notificationRollbackDirectory))
            {
                string msg = string.Format("Cannot rollback to notification Id {0} - files have been purged.", notificationId);
                Log.Error(msg);
                throw new DirectoryNotFoundException(msg);
            }

            Dictionary<int, NotificationPayload> payloads = new Dictionary<int, NotificationPayload>();
            using (TorveTecUnitOfWork torveTecUow = new TorveTecUnitOfWork())
            {
                NotificationPayloadRespository notifPayloadRepo = new NotificationPayloadRespository(torveTecUow);
                foreach (var np in notifPayloadRepo.GetFiltered(np => np.NotificationId == notificationId).ToList())
                {
                    // The key is the payload's DataType. If two payloads of this notification
                    // share a DataType, Add throws and the rollback stops before any file is
                    // restored.
                    payloads.Add(np.DataType, np);
                }
            }

            // Only files at the top level are taken, and the order they come back in is not
            // controlled, so restores run in whatever order the file system gives.
            string[] rollBackFiles = Directory.GetFiles(notificationRollbackDirectory);
            Log.DebugFormat("Rolling back from {0}", notificationRollbackDirectory);
            foreach (string rollbackFile in rollBackFiles)
            {
                // Reset for each file. When no payload of the matching type exists, the
                // notification Id itself is passed on as the payload Id.
                Guid payloadId = notificationId;
                FileInfo fi = new FileInfo(rollbackFile);
                if (fi.Name.ToLower() == "CALSAVOJsonData.txt".ToLower())
                {
                    if (payloads.ContainsKey((int)IntegrationTypes.DataTypes.RENROTECCache))
                    {
                        payloadId = payloads[(int)IntegrationTypes.DataTypes.RENROTECCache].NotificationPayloadId;
                    }
                    Log.DebugFormat("Rolling back CALSAVO JSON file prior to NotificationPayloadId {0}", payloadId);

                    // Read and proxy failures in the JSON branches are not caught, so one bad file
                    // ends the loop and later files stay unrestored.
                    string jsonData = File.ReadAllText(rollbackFile);
                    ClientProxy.UpdateCALSAVOJsonCache(payloadId, jsonData);
                }
                
                if (fi.Name.ToLower() == "JSONFlatMenuData.txt".ToLower())
                {
                    if (payloads.ContainsKey((int)IntegrationTypes.DataTypes.RENROTECCache))
                    {
                        payloadId = payloads[(int)IntegrationTypes.DataTypes.RENROTECCache].NotificationPayloadId;
                    }
                    Log.DebugFormat("Rolling back JSON file prior to NotificationPayloadId {0}", payloadId);

                    string jsonData = File.ReadAllText(rollbackFile);
                    ClientProxy.UpdateRenrotecMenuCache(payloadId, jsonData);
                }

                // Every .calsavo copy, whatever its name, is copied over the same-named file in the
                // directory held by the RenrotecCALSAVOPath setting.
                if (fi.Name.ToLower().EndsWith(".calsavo"))
                {
                    if (payloads.ContainsKey((int)IntegrationTypes.DataTypes.Database))
                    {
                        payloadId = payloads[(int)IntegrationTypes.DataTypes.Database].NotificationPayloadId;
                    }

                    // Looked up once per .calsavo file. An empty setting skips both the copy and the
                    // database change.
                    string destDir = new ClientProxy().GetRENROTECSystemSetting(ClientProxy.RENROTECSystemSettings.RenrotecCALSAVOPath).Value;
                    // An empty setting logs an error and moves on, so neither the copy nor the
                    // database change happens for this file.
                    if (!string.IsNullOrEmpty(destDir))
                    {
                        string destPath = Path.Combine(destDir, fi.Name);
                        try
                        {
                            Log.DebugFormat("Copying rollback from {0} to {1}", rollbackFile, destPath);
                            // Overwrites a same-named file already in the destination directory.
                            File.Copy(rollbackFile, destPath, true);
                        }
                        catch (Exception exp)
                        {
                            Log.ErrorFormat("File copy error {0} to {1}. {2}", rollbackFile, destPath, exp);
                            // A failed copy skips only this file's database change and moves on to
                            // the next rollback file.
                            continue;
                        }

                        // The database is switched only when the copied file is really present at
                        // the destination.
                        if (File.Exists(destPath))
                        {
                            Log.DebugFormat("Rolling back CALSAVO file prior to NotificationPayloadId {0}", payloadId);
                            ClientProxy.ChangeDatabase(destPath, payloadId);
                        }
                        else
                        {
                            Log.Error("Destination database does not exist.");
                        }
                    }
                    else
                    {
                        Log.Error("Unable to copy CALSAVO to RENROTEC Services database directory. Invalid directory name returned.");
                    }
                }

                // The zip is deployed only when this notification has a Media payload row.
                // Otherwise it is skipped without logging. The logged Id here is still the
                // notification Id, since this branch never sets payloadId.
                if (fi.Name.ToLower() == "RenrotecMedia.zip".ToLower() && payloads.ContainsKey((int)IntegrationTypes.DataTypes.Media))
                {
                    Log.DebugFormat("Rolling back Media file prior to NotificationPayloadId {0}", payloadId);
                    // The payload entity itself, not just its Id, is handed over together with the
                    // rollback copy's path.
                    MediaManager.Instance.Deploy(payloads[(int)IntegrationTypes.DataTypes.Media], rollbackFile);
                }

                if (fi.Name.ToLower() == "JSONLaborSchedule.txt".ToLower())
                {
                    if (payloads.ContainsKey((int)IntegrationTypes.DataTypes.RENROTECCache))
                    {
                        payloadId = payloads[(int)IntegrationTypes.DataTypes.RENROTECCache].NotificationPayloadId;
                    }
                    Log.DebugFormat("Rolling back JSON file prior to NotificationPayloadId {0}", payloadId);

                    string jsonData = File.ReadAllText(rollbackFile);
                    ClientProxy.UpdateRenrotecLaborScheduleCache(payloadId, jsonData);
                }
            }
        }

        /// <summary>
        /// Returns normally only for an existing file of at least one byte. A missing file throws
        /// FileNotFoundException, an empty one throws InvalidDataException, and both cases are
        /// logged first.
        /// </summary>
        public void CheckFileValidity(string filePath)
        {
            string message = string.Empty;
            FileInfo fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                // the file is not where we expect it - abort
                message = string.Format("File does not exist {0}", filePath);
                Log.Error(message);                                    
                throw new FileNotFoundException(message);
            }
            else if (fileInfo.Length == 0)
            {
                message = string.Format("File is zero length {0}", filePath);
                Log.Error(message);
                throw new InvalidDataException(message);
            }
            Log.DebugFormat("File length is {0} bytes", fileInfo.Length);
        }

        /// <summary>
        /// Data Package Cleanup that logs instead of throwing.
        /// </summary>
        public void DataPackageCleanupAsync()
        {
            try
            {
                // Runs the cleanup synchronously on the calling thread. Any exception is logged
                // and swallowed here, so callers never see a failure.
                DataPackageCleanup();
            }
            catch (Exception exp)
            {
                Log.ErrorFormat("ProcessDataPackages Error {0}", exp);
            }
        }

        /// <summary>
        /// Data Package Cleanup. 
        /// </summary>
        private void DataPackageCleanup()
        {
            Log.Debug("DataPackageCleanup called.");
            DateTime start = DateTime.Now;
            // Keeps the 30 newest notification rollback folders. Once a notification's folder is
            // purged, RollbackFromNotificationId for it throws DirectoryNotFoundException.
            PurgeOldDirectories(ScratchDirectoryRollbackPath, "*", 30);
            // Elapsed time is measured with wall-clock DateTime.Now, so a clock change during the
            // purge skews the logged figure.
            Log.DebugFormat("Cleanup time: {0}ms", DateTime.Now.Subtract(start).TotalMilliseconds);
        }

        /// <summary>
        /// Deletes the oldest subfolders by creation time, one per pass, until at most
        /// noOfFilesToKeep remain. For example, 32 folders with 30 to keep take two passes and
        /// remove the two oldest. A keep count of zero removes every folder. All errors are logged,
        /// not thrown.
        /// </summary>
        public void PurgeOldDirectories(string purgeParentPath, string pathSpecification, int noOfFilesToKeep)
        {
            Log.DebugFormat("Performing directory purge. purgeParentPath={0}, pathSpecification={1}, noOfFilesToKeep={2}", purgeParentPath, pathSpecification, noOfFilesToKeep);
            try
            {
                string[] files = Directory.GetDirectories(purgeParentPath, pathSpecification, SearchOption.TopDirectoryOnly);
                while (files.Count() > noOfFilesToKeep)
                {
                    DateTime[] dateVersions = new DateTime[files.Length];
                    for (int index = 0; index < files.Length; index++)
                    {
                        dateVersions[index] = new DirectoryInfo(files[index]).CreationTime;
                    }
                    // Sorts the folder names in step with their creation times, ascending, so
                    // files[0] is the oldest. When two times are equal, which of them goes first
                    // is not fixed.
                    Array.Sort(dateVersions, files);

                    Log.DebugFormat("Purging oldest directory {0}", files[0]);
                    try
                    {
                        Directory.Delete(files[0], true);
                    }
                    catch (Exception exp)
                    {
                        Log.ErrorFormat("Unable to delete {0}. {1}", files[0], exp);
                        // Stops after the first failed delete. Without it, the same oldest folder
                        // would be retried forever because the count never drops.
                        break;
                    }
                    // Rescans after every delete, so folders added or removed by others meanwhile
                    // are counted too.
                    files = Directory.GetDirectories(purgeParentPath, pathSpecification, SearchOption.TopDirectoryOnly);
                }
            }
            catch (Exception purgeExp)
            {
                Log.ErrorFormat("Error purging oldest directory. {0}", purgeExp);
            }
        }

        /// <summary>
        /// Same oldest-first purge for files. Entries in ignoreFiles are matched by exact full-path
        /// string as returned by GetFiles; they are neither counted nor deleted. For example, five
        /// matching files with one ignored and maxVersions 3 leave four counted, so the single
        /// oldest non-ignored file is deleted.
        /// </summary>
        public static void PurgeOldFiles(string purgePath, string fileSpecification, int maxVersions, List<string> ignoreFiles = null)
        {
            Log.DebugFormat("Performing file purge. purgePath={0}, fileSpecification={1}, maxVersions={2}, ignoreFiles={3}", purgePath, fileSpecification, maxVersions, ignoreFiles != null ? string.Join(", ", ignoreFiles.ToArray()) : "no ignored files");
            try
            {
                string[] files = Directory.GetFiles(purgePath, fileSpecification, SearchOption.TopDirectoryOnly);
                if (ignoreFiles != null)
                {
                    files = files.Where(f => !ignoreFiles.Contains(f)).ToArray();
                }
                while (files.Count() > maxVersions)
                {
                    DateTime[] dateVersions = new DateTime[files.Length];
                    for (int index = 0; index < files.Length; index++)
                    {
                        dateVersions[index] = new FileInfo(files[index]).CreationTime;
                    }
                    // Sorting the keys reorders the file names with them, so files[0] is the file
                    // with the earliest creation time.
                    Array.Sort(dateVersions, files);

                    Log.DebugFormat("Purging oldest backup file {0}", files[0]);
                    // As in the directory purge, a failed delete ends the whole purge, here
                    // through the outer catch.
                    File.Delete(files[0]);
                    // The ignore filter is applied again after the rescan; without it, ignored
                    // files would count toward maxVersions and could be deleted.
                    files = Directory.GetFiles(purgePath, fileSpecification, SearchOption.TopDirectoryOnly);
                    if (ignoreFiles != null)
                    {
                        files = files.Where(f => !ignoreFiles.Contains(f)).ToArray();
                    }
                }
            }
            catch (Exception purgeExp)
            {
                Log.ErrorFormat("Error purging oldest backup file. {0}", purgeExp);
            }
        }
        #endregion
    }
}

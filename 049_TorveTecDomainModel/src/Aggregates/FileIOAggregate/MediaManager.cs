/*
 * Installs a media zip package either fully or incrementally, keeping the package under the
 * setting's Deployment folder and an unpacked copy in the sibling Storage folder. A full
 * deployment replaces the package and rebuilds Storage from it. An incremental one unpacks a
 * partial zip into Storage and merges the extracted files into the existing package. Instance
 * hands out one lazily created object, and Deploy holds the shared static deployLock from
 * GenericDeployable, so it never overlaps another deployable's Deploy.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SqlServerCe;
using Path = System.IO.Path;
using TorveTec.Domain.DTO;
using TorveTec.Infrastructure.Utilities.Compression;
using TorveTec.Infrastructure.Storage.TorveTec;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;
using TorveTec.Infrastructure.Storage.TorveTec.SqlCommand;
using TorveTec.Infrastructure.ServiceAgent.RENROTEC;

namespace TorveTec.Domain.Model.Aggregates.FileIOAggregate
{
    public class MediaManager : GenericDeployable, IDeployable
    {
        public const string RENROTEC_MEDIA_PACKAGE = "RenrotecMedia.zip";

        private const string DEPLOYMENT = "Deployment";
        private const string STORAGE = "Storage";

        #region Singleton

        static MediaManager instance = null;

        MediaManager()
        {
            if (GenericDeployable.deployLock == null)
            {
                GenericDeployable.deployLock = new System.Object();
            }
        }

        public static MediaManager Instance
        {
            get
            {
                lock (typeof(MediaManager))
                {
                    if (instance == null)
                    {
                        instance = new MediaManager();
                    }
                    return instance;
                }
            }
        }

        #endregion

        /// <summary>
        /// Resolved through the service on each access:
        /// &lt;setting&gt;\Deployment\RenrotecMedia.zip.
        /// </summary>
        private static string MediaDeploymentFilePath
        {
            get
            {
                var client = new ClientProxy();
                return Path.Combine(Path.Combine(client.GetRENROTECSystemSetting(ClientProxy.RENROTECSystemSettings.RENROTEC_MEDIA_DEPLOYMENT_PATH).Value, DEPLOYMENT), RENROTEC_MEDIA_PACKAGE);
            }
        }

        #region IDeployable implementation

        public bool Deploy(NotificationPayload payload, string replacementFile)
        {
            lock (deployLock)
            {
                // The path is read once here because each access of the property makes a new
                // ClientProxy and queries the setting again.
                var deploymentFilePath = MediaDeploymentFilePath;

                // Gives the storage folder beside the deployment folder. For example,
                // "C:\M\Deployment\RenrotecMedia.zip" becomes "C:\M\Storage".
                var storageFilePath = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(deploymentFilePath)), STORAGE);

                var fm = new FileManager();
                // The package path, not the Storage folder, is what gets registered for rollback
                // of this notification.
                fm.SetRollbackFile(payload.NotificationId, deploymentFilePath);

                Log.DebugFormat("Processing Media file notificationPayloadId={0}, payloadId = {1}, {2}", payload.NotificationPayloadId, payload.PayloadId, deploymentFilePath);

                if (payload.IsIncremental)
                {
                    // Without an existing package there is nothing to merge into, so the
                    // incremental payload is skipped and Deploy still returns true.
                    if (File.Exists(deploymentFilePath))
                    {
                        // The temporary name is the download date as yyyyMMdd (today's date if
                        // DownloadedOn is null), then PayloadId. For PayloadId 42 this gives the
                        // eight date digits followed by "-42-incremental.zip", placed beside
                        // RenrotecMedia.zip.
                        var incrementalZipFileName = string.Format("{0}-{1}-incremental.zip",
                            (payload.DownloadedOn.HasValue ? payload.DownloadedOn.Value : DateTime.Now).ToString("yyyyMMdd"),
                            payload.PayloadId);

                        string incrementalZipFilepath = deploymentFilePath.Replace(
                            RENROTEC_MEDIA_PACKAGE, incrementalZipFileName);
                        // Overwrite is allowed, so a leftover zip of the same name is replaced.
                        File.Copy(replacementFile, incrementalZipFilepath, true);

                        if (!Directory.Exists(storageFilePath))
                        {
                            Directory.CreateDirectory(storageFilePath);
                        }
                        // Extraction into Storage comes first because the file list it returns is
                        // what AddMediaFilesToMediaZip merges into the package, which keeps both
                        // copies in step.
                        List<string> mediaFilesToAdd = zip.UnzipFolder(incrementalZipFilepath, storageFilePath);
                        zip.AddMediaFilesToMediaZip(mediaFilesToAdd, deploymentFilePath);
                        Log.DebugFormat("Updated {0} files in RenrotecMedia: {1}{2}",
                                        mediaFilesToAdd.Count, Environment.NewLine,
                                        string.Join(Environment.NewLine, mediaFilesToAdd));
                        // The temporary zip is removed only once the merge has returned without
                        // throwing.
                        File.Delete(incrementalZipFilepath);
                    }
                }
                else
                {
                    //full deployment
                    try
                    {
                        // On a first install this creates the Deployment folder so that File.Copy
                        // has a target directory.
                        var dir = Path.GetDirectoryName(deploymentFilePath);
                        if (!Directory.Exists(dir))
                        {
                            Directory.CreateDirectory(dir);
                        }
                        File.Copy(replacementFile, deploymentFilePath, true);

                        try
                        {
                            // Storage is wiped so that files dropped from the new package do not
                            // linger. A failure here, such as the folder not existing, is logged
                            // and the rebuild continues.
                            Directory.Delete(storageFilePath, true);
                        }
                        catch (Exception ex)
                        {
                            Log.DebugFormat("Unable to delete path {0}.", ex);
                        }

                        if (!Directory.Exists(storageFilePath))
                        {
                            Directory.CreateDirectory(storageFilePath);
                        }
                        // Storage is refilled from the package that was just copied.
                        zip.UnzipFolder(deploymentFilePath, storageFilePath);
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the full deployment is logged and rethrown as
                        // InvalidOperationException carrying the original exception's text, but
                        // not the exception itself as an inner exception.
                        var errMsg = string.Format("Error deploying new media file {0}", ex);
                        Log.Error(errMsg);
                        throw new InvalidOperationException(errMsg);
                    }
                }

                return true;
            }
        }

        #endregion
    }
}

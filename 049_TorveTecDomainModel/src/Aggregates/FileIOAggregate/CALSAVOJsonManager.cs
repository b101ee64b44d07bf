/*
 * Reads a JSON text file, gzips it, Base64-encodes the result and pushes that string to the
 * CALSAVO cache through ClientProxy, keyed by the payload's NotificationPayloadId. Callers get one
 * lazily created instance through Instance. Deploy holds the static deployLock declared on
 * GenericDeployable, which every deployable here shares, so only one such deployment runs at a
 * time.
 */
using System;
using System.Data.Odbc;
using System.Data.SqlServerCe;
using System.IO;
using TorveTec.Domain.DTO;
using TorveTec.Infrastructure.Utilities.Compression;
using TorveTec.Infrastructure.Storage.TorveTec;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;
using TorveTec.Infrastructure.Storage.TorveTec.SqlCommand;
using TorveTec.Infrastructure.ServiceAgent.RENROTEC;

namespace TorveTec.Domain.Model.Aggregates.FileIOAggregate
{
    /// <summary>
    /// Singleton that sends the CALSAVO JSON data to the central cache, gzipped and then Base64
    /// encoded.
    /// </summary>
    public class CALSAVOJsonManager : GenericDeployable, IDeployable
    {
        public const string CALSAVO_JSON_DATA = "CALSAVOJsonData.txt";

        static CALSAVOJsonManager instance = null;

        CALSAVOJsonManager()
        {
            // The shared lock is created by the first deployable constructed if none exists yet,
            // and Deploy depends on it being non-null.
            if (GenericDeployable.deployLock == null)
            {
                GenericDeployable.deployLock = new System.Object();
            }
        }

        public static CALSAVOJsonManager Instance
        {
            get
            {
                lock (typeof(CALSAVOJsonManager))
                {
                    if (instance == null)
                    {
                        instance = new CALSAVOJsonManager();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Returns true whenever it finishes. A missing or unreadable source file makes
        /// File.ReadAllText throw, and that exception leaves through the lock.
        /// </summary>
        public bool Deploy(NotificationPayload payload, string sourceFilePath)
        {
            lock (deployLock)
            {
                var client = new ClientProxy();
                // This path under the JSON deployment setting is only passed to SetRollbackFile
                // below, because the JSON itself goes to the cache and not to this file.
                string xmlSavePath = Path.Combine(client.GetRENROTECSystemSetting(ClientProxy.RENROTECSystemSettings.RENROTEC_JSON_DEPLOYMENT_PATH).Value, CALSAVO_JSON_DATA);

                var fm = new FileManager();
                fm.SetRollbackFile(payload.NotificationId, xmlSavePath);

                Log.DebugFormat("JSON file processing {0}", sourceFilePath);
                string json = File.ReadAllText(sourceFilePath);

                ClientProxy.UpdateCALSAVOJsonCache(payload.NotificationPayloadId, Convert.ToBase64String(gzip.CompressString(json)));

                return true;
            }
        }

    }
}

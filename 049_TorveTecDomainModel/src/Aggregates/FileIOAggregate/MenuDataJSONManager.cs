/*
 * Pushes the flat menu JSON from a source file into the Renrotec menu cache as gzipped,
 * Base64-encoded text, keyed by the payload's NotificationPayloadId. Callers get the single
 * instance through Instance, then call Deploy. The Instance getter locks on the type, so
 * concurrent first calls still create only one object.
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
    public class MenuDataJSONManager : GenericDeployable, IDeployable
    {
        public const string JSON_FLAT_MENU_DATA = "JSONFlatMenuData.txt";

        static MenuDataJSONManager instance = null;

        MenuDataJSONManager()
        {
            // Uses the same lazily created deployLock as the other deployables, so menu
            // deployments are serialised with the media, labour and CALSAVO ones.
            if (GenericDeployable.deployLock == null)
            {
                GenericDeployable.deployLock = new System.Object();
            }
        }

        public static MenuDataJSONManager Instance
        {
            get
            {
                lock (typeof(MenuDataJSONManager))
                {
                    if (instance == null)
                    {
                        instance = new MenuDataJSONManager();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Runs from start to finish under the shared lock and returns true whenever it completes.
        /// Errors from reading the file, compressing it or calling the cache propagate unchanged.
        /// </summary>
        public bool Deploy(NotificationPayload payload, string sourceFilePath)
        {
            lock (deployLock)
            {
                var client = new ClientProxy();
                // JSONFlatMenuData.txt under the JSON deployment setting is only registered as the
                // notification's rollback file, and the menu JSON is not written to it here.
                string xmlSavePath = Path.Combine(client.GetRENROTECSystemSetting(ClientProxy.RENROTECSystemSettings.RENROTEC_JSON_DEPLOYMENT_PATH).Value, JSON_FLAT_MENU_DATA);

                var fm = new FileManager();
                fm.SetRollbackFile(payload.NotificationId, xmlSavePath);

                Log.DebugFormat("JSON file processing {0}", sourceFilePath);
                string json = File.ReadAllText(sourceFilePath);

                // The file's text is compressed by gzip.CompressString, and the resulting bytes
                // become a Base64 string so that the cache receives plain text.
                ClientProxy.UpdateRenrotecMenuCache(payload.NotificationPayloadId, Convert.ToBase64String(gzip.CompressString(json)));

                return true;
            }
        }

    }
}

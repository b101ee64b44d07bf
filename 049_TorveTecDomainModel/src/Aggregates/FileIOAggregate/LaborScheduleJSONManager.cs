/*
 * Sends the labour schedule JSON from a source file to the Renrotec labour schedule cache as
 * gzipped, Base64-encoded text, keyed by NotificationPayloadId. The single instance comes from
 * Instance. Deploy runs under the deployLock static on GenericDeployable, which serialises it with
 * the media, menu and CALSAVO deployments.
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
    public class LaborScheduleJSONManager : GenericDeployable, IDeployable
    {
        public const string JSON_LABOR_SCHEDULE = "JSONLaborSchedule.txt";
        static LaborScheduleJSONManager instance = null;

        LaborScheduleJSONManager()
        {
            if (GenericDeployable.deployLock == null)
            {
                GenericDeployable.deployLock = new System.Object();
            }
        }

        public static LaborScheduleJSONManager Instance
        {
            get
            {
                lock (typeof(LaborScheduleJSONManager))
                {
                    if (instance == null)
                    {
                        instance = new LaborScheduleJSONManager();
                    }
                    return instance;
                }
            }
        }
        public bool Deploy(NotificationPayload payload, string sourceFilePath)
        {
            lock (deployLock)
            {
                var client = new ClientProxy();
                // JSONLaborSchedule.txt under the JSON deployment path is registered as the
                // rollback target for this notification, though Deploy writes nothing there
                // itself.
                string xmlSavePath = Path.Combine(client.GetRENROTECSystemSetting(ClientProxy.RENROTECSystemSettings.RENROTEC_JSON_DEPLOYMENT_PATH).Value, JSON_LABOR_SCHEDULE);

                var fm = new FileManager();
                fm.SetRollbackFile(payload.NotificationId, xmlSavePath);

                Log.DebugFormat("JSON file processing {0}", sourceFilePath);
                string json = File.ReadAllText(sourceFilePath);

                // Base64 turns the compressed bytes into text that the cache call takes. This call
                // is static on ClientProxy, so the client created above serves only the setting
                // lookup.
                ClientProxy.UpdateRenrotecLaborScheduleCache(payload.NotificationPayloadId, Convert.ToBase64String(gzip.CompressString(json)));

                return true;
            }
        }

    }
}

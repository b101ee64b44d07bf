using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Reflection;
using AutoMapper;
using log4net;
using Newtonsoft.Json;
using Renrotec.DAL.DTO.Configuration;

namespace TorveTec.Infrastructure.ServiceAgent.RENROTEC
{
    /// <summary>
    /// Calls to the POS server's configuration service (JSON over HTTP, one wrapped object per
    /// request), at the address in the RenrotecConfigurationServiceUrl setting.
    /// </summary>
    public class ClientProxy
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public enum RENROTECSystemSettings
        {
            DatabaseDirectory,
            DatabaseRollbackFileName,
            ActiveCALSAVOPath,
            RenrotecCALSAVOPath,
            RENROTEC_JSON_DEPLOYMENT_PATH,
            RENROTEC_MEDIA_DEPLOYMENT_PATH
        }

        /// <summary>
        /// Name of the POS server setting that holds each value.
        /// </summary>
        private static readonly Dictionary<RENROTECSystemSettings, string> ServerSettingNames = new Dictionary<RENROTECSystemSettings, string>
        {
            { RENROTECSystemSettings.DatabaseDirectory, "DatabaseDirectory" },
            { RENROTECSystemSettings.DatabaseRollbackFileName, "ConfigurationDatabasePath" },
            { RENROTECSystemSettings.ActiveCALSAVOPath, "ConfigurationDatabasePath" },
            { RENROTECSystemSettings.RenrotecCALSAVOPath, "DatabaseDirectory" },
            { RENROTECSystemSettings.RENROTEC_JSON_DEPLOYMENT_PATH, "DataCacheDirectory" },
            { RENROTECSystemSettings.RENROTEC_MEDIA_DEPLOYMENT_PATH, "MediaLibraryDirectory" }
        };

        /// <summary>
        /// A setting the server does not report comes back with an empty value.
        /// </summary>
        public RENROTECSystemSetting GetRENROTECSystemSetting(RENROTECSystemSettings setting)
        {
            var settings = Post<List<Setting>>("GetServerSystemSettings", new { deviceId = Guid.Empty });
            var serverSetting = settings.FirstOrDefault(s => s.Name == ServerSettingNames[setting])
                ?? new Setting { Name = ServerSettingNames[setting], Value = string.Empty };
            return Mapper.Map<Setting, RENROTECSystemSetting>(serverSetting);
        }

        public static bool ChangeDatabase(string databaseFileName, Guid notificationPayloadId)
        {
            Log.DebugFormat("ChangeDatabase {0}, NotificationPayloadId {1}", databaseFileName, notificationPayloadId);
            var info = new SystemFileInfo { FileName = databaseFileName, Type = FileType.ConfigDatabase };
            return Post<bool>("ChangeDatabase", new { device = Guid.Empty, info, notificationPayloadId });
        }

        public static bool UpdateCALSAVOJsonCache(Guid notificationPayloadId, string data)
        {
            return Post<bool>("SetCALSAVOJsonCache", new { requestKeyValue = notificationPayloadId.ToString(), data });
        }

        public static bool UpdateCALSAVOJsonUserCache(Guid notificationPayloadId, string data)
        {
            return Post<bool>("SetCALSAVOJsonUserCache", new { requestKeyValue = notificationPayloadId.ToString(), data });
        }

        public static bool UpdateRenrotecMenuCache(Guid notificationPayloadId, string data)
        {
            return Post<bool>("SetMenuCache", new { requestKeyValue = notificationPayloadId.ToString(), data });
        }

        public static void UpdateRenrotecLaborScheduleCache(Guid notificationPayloadId, string data)
        {
            Post<object>("SetLaborScheduleCache", new { requestKeyValue = notificationPayloadId.ToString(), data });
        }

        public static void UpdateBackupServerInformation(string backupIPAddress)
        {
            Post<object>("UpdateBackupServerInformation", new { ipAddress = backupIPAddress });
        }

        /// <summary>
        /// Tells the POS server that updates have arrived, so it signals its devices.
        /// </summary>
        public static void SendUpdateArrivedEvent()
        {
            Post<object>("HandleUpdateReceivedEvent", new { deviceId = Guid.Empty, updates = new object[0] });
        }

        private static TResult Post<TResult>(string operation, object request)
        {
            var url = ConfigurationManager.AppSettings["RenrotecConfigurationServiceUrl"].TrimEnd('/') + "/" + operation;
            Log.DebugFormat("POST {0}", url);
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                var response = client.UploadString(url, "POST", JsonConvert.SerializeObject(request));
                return string.IsNullOrEmpty(response) ? default(TResult) : JsonConvert.DeserializeObject<TResult>(response);
            }
        }
    }

    public class RENROTECSystemSetting
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}

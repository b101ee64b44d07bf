using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using AutoMapper;
using log4net;
using Newtonsoft.Json;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.Reporting.Infrastructure.ServiceAgent.RENROTEC
{
    /// <summary>
    /// Asks the order-entry server's configuration service (JSON over HTTP, one wrapped object per
    /// request, at the RenrotecConfigurationServiceUrl setting) for its system settings.
    /// </summary>
    public class ClientProxy
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public enum RENROTECSystemSettings
        {
            DatabasePath
        }

        /// <summary>
        /// Name of the order-entry server setting that holds each value.
        /// </summary>
        private static readonly Dictionary<RENROTECSystemSettings, string> ServerSettingNames = new Dictionary<RENROTECSystemSettings, string>
        {
            { RENROTECSystemSettings.DatabasePath, "ConfigurationDatabasePath" }
        };

        private readonly IMapper _mapper;

        public ClientProxy(IMapper mapper)
        {
            _mapper = mapper;
        }

        /// <summary>
        /// A setting the server does not report comes back with an empty value. An unreachable
        /// server gives EndpointNotFoundException.
        /// </summary>
        public RENROTECSystemSetting GetRENROTECSystemSetting(RENROTECSystemSettings setting)
        {
            var url = ConfigurationManager.AppSettings["RenrotecConfigurationServiceUrl"].TrimEnd('/') + "/GetServerSystemSettings";
            Log.DebugFormat("POST {0}", url);
            List<Setting> settings;
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                try
                {
                    var response = client.UploadString(url, "POST", JsonConvert.SerializeObject(new { deviceId = Guid.Empty }));
                    settings = JsonConvert.DeserializeObject<List<Setting>>(response) ?? new List<Setting>();
                }
                catch (WebException ex) when (ex.Status == WebExceptionStatus.ConnectFailure)
                {
                    throw new EndpointNotFoundException(ex.Message, ex);
                }
            }

            var serverSetting = settings.FirstOrDefault(s => s.Name == ServerSettingNames[setting])
                ?? new Setting { Name = ServerSettingNames[setting], Value = string.Empty };
            return _mapper.Map<Setting, RENROTECSystemSetting>(serverSetting);
        }
    }

    public class RENROTECSystemSetting
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}

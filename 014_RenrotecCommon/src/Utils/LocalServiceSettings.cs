/*
 * Builds the endpoint URLs of local services from two base-URL settings under the "LocalService"
 * subsystem. Each getter locks on the class type, reads its base URL through
 * GetLocalServiceSetting, swaps in a localhost default when the value is blank, and appends a
 * fixed service path. Nothing is cached, so a changed setting takes effect on the next read.
 */
namespace Renrotec.Common.Utils
{
    using DAL;
    using log4net;
    using System.Reflection;

    /// <summary>
    /// Declared as a non-static class, but all of its members are static.
    /// </summary>
    public class LocalServiceSettings
    {
        #region Private Constants

        private const string SUBSYSTEM = "LocalService";

        /// <summary>
        /// Each setting name is paired with the localhost URL used when that setting is blank.
        /// </summary>
        private const string LS_TORVETEC_BASE_URL = "TorveTecBaseURL";
        private const string LS_TORVETEC_BASE_URL_DEFAULT = "http://localhost:8080/TorveTec";
        private const string LS_RENROTEC_REPORTING_BASE_URL = "RenrotecReportingUrl";
        private const string LS_RENROTEC_REPORTING_BASE_URL_DEFAULT = "http://localhost:8181/Renrotec.Reporting";

        #endregion

        #region Private Members

        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Properties

        public static string TorveTecDataPackageServiceUrl
        {
            get
            {
                lock (typeof(LocalServiceSettings))
                {
                    string configValue = GetLocalServiceSetting(LS_TORVETEC_BASE_URL);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        configValue = LS_TORVETEC_BASE_URL_DEFAULT;
                    }

                    // The base is joined with a "/" as stored, so a base ending in "/" produces a
                    // double slash in the result.
                    return string.Format("{0}/DataPackageService/DataPackageService", configValue);
                }
            }
        }

        /// <summary>
        /// Shares the TorveTec base URL and appends the communication service path twice, in the
        /// same style as the data package URL.
        /// </summary>
        public static string TorveTecMELVAVELCommunicationServiceUrl
        {
            get
            {
                lock (typeof(LocalServiceSettings))
                {
                    string configValue = GetLocalServiceSetting(LS_TORVETEC_BASE_URL);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        configValue = LS_TORVETEC_BASE_URL_DEFAULT;
                    }

                    return string.Format("{0}/MELVAVELCommunicationService/MELVAVELCommunicationService", configValue);
                }
            }
        }

        public static string TorveTecPOSEventServiceUrl
        {
            get
            {
                lock (typeof(LocalServiceSettings))
                {
                    string configValue = GetLocalServiceSetting(LS_TORVETEC_BASE_URL);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        configValue = LS_TORVETEC_BASE_URL_DEFAULT;
                    }

                    // Unlike the other TorveTec URLs, this one appends the service name only once.
                    return string.Format("{0}/POSEventService", configValue);
                }
            }
        }

        public static string RenrotecReportingReportHandlerServiceUrl
        {
            get
            {
                lock (typeof(LocalServiceSettings))
                {
                    string configValue = GetLocalServiceSetting(LS_RENROTEC_REPORTING_BASE_URL);

                    if (string.IsNullOrEmpty(configValue))
                    {
                        configValue = LS_RENROTEC_REPORTING_BASE_URL_DEFAULT;
                    }

                    return string.Format("{0}/ReportHandlerService/ReportHandlerService", configValue);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the stored value, or an empty string when the setting is absent or empty, so the
        /// null-or-empty checks in the getters only ever see an empty string.
        /// </summary>
        private static string GetLocalServiceSetting(string name)
        {
            string result = string.Empty;
            var s = SystemSettings.Instance.GetSetting(SUBSYSTEM, name);
            if (s != null && !string.IsNullOrEmpty(s.Value))
            {
                result = s.Value;
            }
            return result;
        }

        #endregion
    }
}

using System.Collections.Generic;
using System.Reflection;

using Renrotec.Common.Utils;

using log4net;

namespace Renrotec.WebServices
{
    /// <summary>
    /// Static pass-throughs to the data service queue names, plus the filtered administrator email
    /// list.
    /// </summary>
    public static class SystemSettingsHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static string GetDataServiceTimecardSessionQueueName()
        {
            return DataServiceSettings.TimecardSessionQueueName;
        }

        public static string GetDataServiceTimecardSessionDeadLetterQueueName()
        {
            return DataServiceSettings.TimecardSessionDeadLetterQueueName;
        }

        public static string GetDataServicePaidoutSessionQueueName()
        {
            return DataServiceSettings.PaidoutSessionQueueName;
        }

        public static string GetDataServicePaidoutSessionDeadLetterQueueName()
        {
            return DataServiceSettings.PaidoutSessionDeadLetterQueueName;
        }

        public static string GetDataServiceCashoutSessionQueueName()
        {
            return DataServiceSettings.CashoutSessionQueueName;
        }

        public static string GetDataServiceCashoutSessionDeadLetterQueueName()
        {
            return DataServiceSettings.CashoutSessionDeadLetterQueueName;
        }

        public static string GetDataServiceGuestSessionQueueName()
        {
            return DataServiceSettings.GuestSessionQueueName;
        }

        public static string GetDataServiceGuestSessionDeadLetterQueueName()
        {
            return DataServiceSettings.GuestSessionDeadLetterQueueName;
        }

        public static string GetDataServiceAuditLogSessionQueueName()
        {
            return DataServiceSettings.AuditLogSessionQueueName;
        }

        public static string GetDataServiceAuditLogSessionDeadLetterQueueName()
        {
            return DataServiceSettings.AuditLogSessionDeadLetterQueueName;
        }

        /// <summary>
        /// Reports the enterprise data integration flag; there is no separate cloud setting behind
        /// this name.
        /// </summary>
        public static bool IsDataServiceCloudEnabled()
        {
            return ServerSystemSetting.IsEnterpriseDataIntegrationEnabled;
        }

        /// <summary>
        /// Never returns null: a missing "SystemAdministrators" setting yields an empty list. Empty
        /// values and values without "@" are skipped, and duplicates are kept.
        /// </summary>
        public static IList<string> GetSystemAdministratorEmailList()
        {
            var ret = new List<string>();
            var settings = SystemSettings.Instance.GetSettings("SystemAdministrators");
            if (settings != null)
            {
                foreach (var setting in settings)
                {
                    // The "@" test runs on the untrimmed value, so surrounding whitespace does not
                    // cause an address to be skipped.
                    if (!string.IsNullOrEmpty(setting.Value) && setting.Value.Contains("@"))
                    {
                        ret.Add(setting.Value.Trim());
                    }
                }
            }

            // Only the count is logged, not the addresses themselves.
            Log.DebugFormat("Configuration Value for SystemAdministrators, Count = {0}", ret.Count);
            return ret;
        }
    }
}

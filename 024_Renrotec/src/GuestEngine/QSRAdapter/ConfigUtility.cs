/*
 * Looks up the names of the hostess and kitchen adapter message queues in the system settings,
 * each under its own group and key. A missing setting is a configuration error and throws, while a
 * setting that exists but holds an empty value falls back to a fixed local private queue path.
 */
using System.Configuration;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Configuration;
using log4net;

namespace Renrotec.GuestEngine.QSRAdapter
{
    public static class ConfigUtility
    {
        private static readonly ILog Log = log4net.LogManager.GetLogger("KitchenManager");

        public static string ReadQSRHostessAdapterQueueName()
        {
            Setting section = SystemSettings.Instance.GetSetting("Table", "QSRHostessAdapterQueue");

            if (section == null)
            {
                throw new System.NullReferenceException("System Setting is missing: QSRHostessAdapterQueue");
            }

            //defaults
            string name = section.Value;

            // A null or empty value, for example a Table setting saved blank, yields the local
            // private queue path below rather than an error.
            if (string.IsNullOrEmpty(name))
            {
                name = @".\PRIVATE$\Renrotec.QSRHostess";
            }

            return name;
        }

        public static string ReadQSRKitchenAdapterQueueName()
        {
            Setting section = SystemSettings.Instance.GetSetting("Kitchen", "QSRKitchenAdapterQueue");

            if (section == null)
            {
                throw new System.NullReferenceException("System Setting is missing: QSRKitchenAdapterQueue");
            }

            //defaults
            string name = section.Value;

            if (string.IsNullOrEmpty(name))
            {
                name = @".\PRIVATE$\Renrotec.QSRKitchen";
            }

            return name;
        }      
    }
}

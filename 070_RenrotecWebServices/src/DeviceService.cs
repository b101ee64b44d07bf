/*
 * Lets devices ask whether the message manager knows them and write entries into the server log.
 */
using System;
using System.Reflection;
using System.ServiceModel;
using Renrotec.MessageManagement;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using log4net;

namespace Renrotec.WebServices
{
	[SaveOperationContextInSynchronizationContext]
	[PerformanceCounters("Renrotec.WebServices.DeviceService", "RENROTEC Device web service API")]

	[LogUnhandledExceptions]
    public class DeviceService : IDeviceService
    {
        private static ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public bool IsKnownDevice(Guid deviceId)
        {
            return MessageManager.Instance.IsKnownDevice(deviceId);
        }

        public void DeviceLogEntry(int logType, Guid deviceId, string logEntry)
        {
            
            // Each entry is prefixed with the device id so lines from different devices can be
            // told apart.
            string entry = string.Format("{0}: {1}", deviceId, logEntry);

            // logType 1 logs at Info, 2 at Warn and 3 at Error. Any other value, including 0 or
            // negatives, falls back to Debug.
            switch (logType)
            {
                case 1:
                        Log.Info(entry);
                        break;
                case 2:
                        Log.Warn(entry);
                        break;
                case 3:
                        Log.Error(entry);
                        break;
                default:
                        Log.Debug(entry);
                        break;
            }
        }
    }
}

using System;
using System.ServiceModel;
using log4net;
using Renrotec.ServiceAgent.TorveTec.TorveTecDataPackageService;
using Renrotec.ServiceAgent.TorveTec.TorveTecPOSEventService;

namespace Renrotec.ServiceAgent.TorveTec
{
    /// <summary>
    /// Calls into the local TorveTec service host (047) through the client endpoints named in the
    /// application configuration.
    /// </summary>
    public static class ClientProxy
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ClientProxy));

        /// <summary>
        /// Payload states as TorveTec stores them (its NotificationPayloadStatus values).
        /// </summary>
        public enum PayloadStatus
        {
            Complete = 100,
            Failed = 999,
            Error = Failed,
            FileProcessingFailedPermanentlyDalException = Failed
        }

        /// <summary>
        /// Reports the outcome of applying a pushed payload back to TorveTec.
        /// </summary>
        public static bool UpdateNotificationPayloadStatus(Guid notificationPayloadId, PayloadStatus status)
        {
            var client = new DataPackageServiceClient();
            try
            {
                bool result = client.UpdatePayloadStatus(notificationPayloadId, (int)status);
                client.Close();
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("UpdateNotificationPayloadStatus {0} {1} failed", notificationPayloadId, status), ex);
                client.Abort();
                return false;
            }
        }

        /// <summary>
        /// Tells TorveTec that the end of day has completed.
        /// </summary>
        public static void SendEndOfDayCompletedEvent()
        {
            var factory = new ChannelFactory<IPOSEventService>("*");
            try
            {
                var channel = factory.CreateChannel();
                channel.EndOfDayComplete();
                ((IClientChannel)channel).Close();
                factory.Close();
            }
            catch (Exception ex)
            {
                Log.Error("SendEndOfDayCompletedEvent failed", ex);
                factory.Abort();
            }
        }
    }
}

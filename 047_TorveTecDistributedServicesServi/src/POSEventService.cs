/*
 * Handles point-of-sale event calls over WCF. Completing end-of-day asks an update service client
 * to start its pending update, logging and rethrowing any failure. Registering a backup server
 * reads the caller's IP from the current operation context, rejects loopback or unparseable
 * addresses, and passes the address to a processor that updates the backup server information.
 */
using TorveTec.Application.ConfigurationChangeManager;
using log4net;
using System;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TorveTec.DistributedServices.ServiceHost.ListenerUpdateService;

namespace TorveTec.DistributedServices.ServiceHost
{
    public sealed class POSEventService : IPOSEventService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void EndOfDayComplete()
        {
            try
            {
                Log.Info("EndOfDayComplete beginning");
                IUpdateService client = new UpdateServiceClient();
                client.StartPendingUpdate();
            }
            catch (Exception ex)
            {
                Log.Error("Exception while calling StartPendingUpdate", ex);
                // Rethrowing after logging lets the WCF caller see the failure.
                throw;
            }

        }

        public void RegisterBackupServer()
        {
            IPAddress remoteIp = null;

            // get the caller's IP
            OperationContext context = OperationContext.Current;
            MessageProperties messageProperties = context.IncomingMessageProperties;
            RemoteEndpointMessageProperty endpointProperty =
                messageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
            // If the address can't be parsed, TryParse leaves remoteIp null, so remoteAddress
            // becomes empty below.
            IPAddress.TryParse(endpointProperty.Address, out remoteIp);

            string remoteAddress = remoteIp?.ToString() ?? string.Empty;
            if (remoteAddress == "::1" || remoteAddress.StartsWith("127."))
            {
                Log.Error("Loopback address sent.");
                throw new InvalidOperationException("Loopback address is invalid.");
            }

            if (remoteIp == null)
            {
                Log.Error("Unable to determine remote IP address. Unable to register remote backup.");
                throw new InvalidOperationException("Unable to determine remote IP address");
            }

            POSEventProcessor posEventProcessor = new POSEventProcessor();
            posEventProcessor.UpdateBackupServerInformation(remoteAddress);
        }
    }
}

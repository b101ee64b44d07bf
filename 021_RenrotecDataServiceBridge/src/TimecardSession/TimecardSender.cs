/*
 * Delivers a labor punch command to the data handler's labor service, retrying failed calls. Send
 * builds the endpoint and passes the shared binding to CallWebMethod. That method makes up to
 * three attempts, each with its own LaborServiceClient and optional username credentials. Whatever
 * goes wrong, the caller gets a FaultException, after the error has been logged once in the loop
 * and again in Send.
 */
using System;
using System.ServiceModel;
using System.Threading;
using log4net;
using System.Reflection;
using Renrotec.Common.Utils;
using Renrotec.DataService.Bridge.CommandWebBridge.Services;

namespace Renrotec.DataService.Bridge.TimecardSession
{
    public class TimecardSender : WsHttpClientBase
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The single instance, created on first access to Instance under a type-wide lock.
        /// </summary>
        private static TimecardSender _instance;

        public static TimecardSender Instance
        {
            get
            {
                lock (typeof(TimecardSender))
                {
                    if (_instance == null)
                    {
                        _instance = new TimecardSender();
                    }
                    return _instance;
                }
            }
        }

        // only for singleton
        private TimecardSender()
        {
        }

        public void Send(PunchCommand punchCommand)
        {
            try
            {
                // "/Labor" is appended directly to the data handler URL, so this sender and the
                // paidout sender share one base setting.
                var laborServiceEndpointAddress = new EndpointAddress(DataServiceSettings.DataHandlerWebServiceUrl + "/Labor");
                CallWebMethod(punchCommand, laborServiceEndpointAddress, _wsHttpBinding);
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception = {0}, Stack Trace = {1}, Inner Exception = {2}", e.Message, e.StackTrace, e.InnerException);
                // Wraps all errors, including the FaultException from exhausted retries, in a new
                // FaultException with the same message.
                throw new FaultException(e.Message);
            }
        }

        /// <summary>
        /// Tries up to 3 times, sleeping 5 seconds after each failure (about 15 seconds worst
        /// case), including after the last attempt. Exhausting retries is logged and thrown.
        /// </summary>
        private void CallWebMethod(PunchCommand punchCommand, EndpointAddress address, System.ServiceModel.Channels.Binding binding)
        {
            var isSuccess = false;
            for (var i = 0; i < 3; i++)
            {
                try
                {
                    // Each attempt gets a new client; disposal happens inside the try, so a failed
                    // close is retried like a failed call.
                    using (var proxy = new LaborServiceClient(binding, address))
                    {
                        // Only when the base class chose username credentials and the proxy
                        // exposes a credentials object.
                        if (_sendUserPassword && proxy.ClientCredentials != null)
                        {
                            proxy.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                            proxy.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                        }
                        _log.DebugFormat("Sending to Data Handler Service: Punch CommandId: {0}", punchCommand.CommandId);
                        proxy.SendPunchCommand(punchCommand);
                    }

                    // Example: if all three calls throw, this line is never reached, and after
                    // three warnings (Count 1 to 3) the check below throws.
                    isSuccess = true;
                }
                catch (Exception e)
                {
                    _log.WarnFormat("Web service raised an exception.  Retrying ... Count = {0}, Error = {1}", (i + 1), e);
                    Thread.Sleep(5000);
                    continue;
                }
                break;
            }

            if (!isSuccess)
            {
                // Logged and thrown only after all 3 attempts fail.
                _log.ErrorFormat("Failed to send cashout.  CommandId = {0}", punchCommand.CommandId);
                // This throws FaultException directly, where the other senders use
                // CommunicationException; Send rewraps it either way.
                throw new FaultException(string.Format("Failed to send punch command.  CommandId = {0}", punchCommand.CommandId));
            }
        }
    }
}

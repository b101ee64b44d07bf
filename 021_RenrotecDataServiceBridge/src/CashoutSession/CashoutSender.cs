/*
 * Sends a cashout command to the payment endpoint of the data handler service through the binding
 * inherited from WsHttpClientBase. The shared Instance is the only way to get a sender. Send
 * derives the address and calls CallWebMethod, which tries up to three times with a new
 * PaymentServiceClient each time. Exhausted retries become a CommunicationException, which Send
 * logs and rewraps as a FaultException.
 */
using System;
using System.ServiceModel;
using log4net;
using System.Reflection;
using System.Threading;

#region

using Renrotec.DataService.Bridge.CommandWebBridge.Services;
using Renrotec.Common.Utils;

#endregion

namespace Renrotec.DataService.Bridge.CashoutSession
{
    public class CashoutSender : WsHttpClientBase
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Singleton

        private static CashoutSender _instance;
        public static CashoutSender Instance
        {
            get
            {
                // Creation happens under the lock, so concurrent first reads of Instance produce
                // one sender.
                lock (typeof(CashoutSender))
                {
                    if (_instance == null)
                    {
                        _instance = new CashoutSender();
                    }
                    return _instance;
                }
            }
        }

        private CashoutSender()
        {
        }

        #endregion

        /// <summary>
        /// A failed send after all retries is logged by CallWebMethod and raised as an exception.
        /// Exceptions from building the endpoint address or sending are logged and rethrown as a
        /// FaultException carrying only the message.
        /// </summary>
        public void Send(CashoutCommand cashoutCommand)
        {
            try
            {
                // The path segment is appended as plain text with no separator handling, so the
                // configured base URL must not end in a slash.
                var address = new EndpointAddress(DataServiceSettings.DataHandlerWebServiceUrl + "/Payment");
                CallWebMethod(cashoutCommand, address, _wsHttpBinding);
            }
            catch (Exception exception)
            {
                _log.ErrorFormat("Exception = {0}, Stack Trace = {1}, Inner Exception = {2}",
                                 exception.Message, exception.StackTrace, exception.InnerException);
                throw new FaultException(exception.Message);
            }
        }

        private void CallWebMethod(CashoutCommand cashoutCommand, EndpointAddress address, System.ServiceModel.Channels.Binding binding)
        {
            var success = false;
            // The loop runs at most three times. The flag is set only after the call and the
            // proxy's disposal finish without an exception, and break then skips the remaining
            // attempts. A failure logs Count = attempts + 1, sleeps 5000 ms and tries again.
            for (var attempts = 0; attempts < 3; attempts++)
            {
                try
                {
                    using (var client = new PaymentServiceClient(binding, address))
                    {
                        if (_sendUserPassword == true && client.ClientCredentials != null)
                        {
                            client.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                            client.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                        }
                        _log.DebugFormat("Sending to Data Handler Service: Cashout CommandId: {0}", cashoutCommand.CommandId);
                        // SendCashoutCommand is declared one-way in IPaymentService, so success
                        // here means the message was sent, not that the service processed it.
                        client.SendCashoutCommand(cashoutCommand);
                    }
                    success = true;
                }
                catch (Exception see)
                {
                    _log.WarnFormat("Web service raised an exception.  Retrying ... Count = {0}, Error = {1}", (attempts + 1), see);
                    Thread.Sleep(5000);
                    continue;
                }
                break;
            }
            // Reached with success false only after all three attempts threw.
            if (success == false)
            {
                _log.ErrorFormat("Failed to send cashout.  CommandId = {0}", cashoutCommand.CommandId);
                throw new CommunicationException(string.Format("Failed to send cashout.  CommandId = {0}", cashoutCommand.CommandId));
            }
        }
    }
}

/*
 * Sends an audit log session snapshot over the WS-HTTP binding inherited from WsHttpClientBase.
 * Callers use the shared Instance and call Send, which builds the endpoint and hands off to
 * CallWebMethod. CallWebMethod makes up to three attempts, each with a fresh proxy, and turns
 * final failure into a CommunicationException. Send logs that failure and rethrows it as a
 * FaultException.
 */
using System;
using System.ServiceModel;
using log4net;
using System.Reflection;
using System.Threading;

#region

using Renrotec.DataService.ServiceBus.Data;
using Renrotec.Common.Utils;
using System.ServiceModel.Channels;

#endregion

namespace Renrotec.DataService.Bridge.AuditLogSession
{
    public class AuditLogSessionSender : WsHttpClientBase
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Singleton

        private static AuditLogSessionSender _instance;

        public static AuditLogSessionSender Instance
        {
            get
            {
                // Locks on the type object so two threads reading Instance at once cannot both see
                // null and create two senders.
                lock (typeof(AuditLogSessionSender))
                {
                    if (_instance == null)
                    {
                        _instance = new AuditLogSessionSender();
                    }
                    return _instance;
                }
            }
        }

        private AuditLogSessionSender()
        {
        }

        #endregion


        /// <summary>
        /// After three failed attempts the failure is logged and raised as an exception. Failures
        /// are logged and rethrown as a FaultException.
        /// </summary>
        public void Send(SaveAuditLogSessionSnapshot cmd)
        {
            try
            {
                // A null or malformed URL makes the EndpointAddress constructor throw, and that
                // exception goes through the same catch as send failures.
                var serviceUrl = DataServiceSettings.AuditLogSessionWebServiceUrl;
                var address = new EndpointAddress(serviceUrl);
                CallWebMethod(cmd, address, _wsHttpBinding);
            }
            catch (Exception exception)
            {
                _log.ErrorFormat("Exception = {0}, Stack Trace = {1}, Inner Exception = {2}",
                                 exception.Message, exception.StackTrace, exception.InnerException);
                // Only the message carries into the FaultException; the stack trace and inner
                // exception survive only in the log line above.
                throw new FaultException(exception.Message);
            }
        }

        private void CallWebMethod(SaveAuditLogSessionSnapshot cmd, EndpointAddress address, Binding binding)
        {
            var success = false;
            // Attempts run from 0 to 2, and the logged Count is attempts + 1, so it reads 1 to 3.
            // A success breaks out of the loop. A failure waits 5000 ms and continues, so three
            // failures spend 15 seconds sleeping before the exception below.
            for (var attempts = 0; attempts < 3; attempts++)
            {
                try
                {
                    // Disposal runs inside the try, so an exception while closing the proxy also
                    // counts as a failed attempt, and the snapshot is sent again.
                    using (var client = new AuditLogSessionServiceWebBridgeProxy(binding, address))
                    {
                        // Credentials are set only when the inherited flag is true and the proxy
                        // exposes ClientCredentials; otherwise the binding's defaults apply.
                        if (_sendUserPassword == true && client.ClientCredentials != null)
                        {
                            client.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                            client.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                        }
                        _log.DebugFormat("AuditLogSessionSender, Sending to HttpBridge:  User Session: {0}", cmd.AuditLogSessionId);
                        client.Handle(cmd);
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
            if (success == false)
            {
                _log.ErrorFormat("Failed to send guest session.  AuditLogSessionId = {0}", cmd.AuditLogSessionId);
                throw new CommunicationException(string.Format("Failed to send audit log session.  AuditLogSessionId = {0}", cmd.AuditLogSessionId));
            }
        }

    }

}

/*
 * Sends a guest user-session snapshot to a web service bridge over the WS-HTTP binding prepared by
 * the base class. Callers use the one lazily created instance. Send reads the endpoint from
 * settings and passes it to a retry loop, which builds a fresh proxy for each attempt. Any failure
 * reaches the caller as a FaultException carrying the original error text.
 */
using System;
using System.ServiceModel;
using System.Threading;
using log4net;
using System.Reflection;
using Renrotec.Common.Utils;
using Renrotec.DataService.ServiceBus.Data;
using System.ServiceModel.Channels;

namespace Renrotec.DataService.Bridge.GuestSession
{
    public class GuestSessionSender : WsHttpClientBase
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Stays null until Instance is first read, so the base constructor's settings reads happen
        /// then.
        /// </summary>
        private static GuestSessionSender _instance;

        public static GuestSessionSender Instance
        {
            get
            {
                // The lock makes the null check and the creation one step, so concurrent first
                // callers share a single object.
                lock (typeof(GuestSessionSender))
                {
                    if (_instance == null)
                    {
                        _instance = new GuestSessionSender();
                    }
                    return _instance;
                }
            }
        }

        // only for singleton
        private GuestSessionSender()
        {
        }

        public void Send(SaveUserSessionSnapshot cmd)
        {
            try
            {
                // Read on every send rather than stored with the binding.
                var webUrl = DataServiceSettings.GuestSessionWebServiceUrl;
                var endpointAddress = new EndpointAddress(webUrl);
                CallWebMethod(cmd, endpointAddress, _wsHttpBinding);
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception = {0}, Stack Trace = {1}, Inner Exception = {2}", e.Message, e.StackTrace, e.InnerException);
                // Only the message survives; the CommunicationException from exhausted retries,
                // like any other error, reaches callers as a FaultException.
                throw new FaultException(e.Message);
            }
        }

        /// <summary>
        /// Tries up to 3 times, sleeping 5 seconds after each failure (about 15 seconds worst
        /// case), including after the last attempt. Exhausting retries is logged, then thrown.
        /// </summary>
        private void CallWebMethod(SaveUserSessionSnapshot cmd, EndpointAddress address, Binding binding)
        {
            var isSuccess = false;
            for (var i = 0; i < 3; i++)
            {
                try
                {
                    // Disposal sits inside the try, so a failure while closing the proxy also
                    // counts as a failed attempt and triggers a retry.
                    using (var proxy = new GuestSessionServiceWebBridgeProxy(binding, address))
                    {
                        // Username and password are attached only when the base class chose
                        // username credentials.
                        if (_sendUserPassword && proxy.ClientCredentials != null)
                        {
                            proxy.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                            proxy.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                        }
                        _log.DebugFormat("GuestSessionSender, Sending to HttpBridge:  User Session: {0} with State = {1}", cmd.UserSessionId, cmd.State);
                        proxy.Handle(cmd);
                    }

                    // Reached only when Handle and disposal both finish; for example, attempt 1
                    // fails and attempt 2 succeeds, giving one warning with Count = 1, one
                    // 5-second pause, then the break.
                    isSuccess = true;
                }
                catch (Exception e)
                {
                    _log.WarnFormat("Web service raised an exception.  Retrying ... Count = {0}, Error = {1}", (i + 1), e);
                    Thread.Sleep(5000);
                    continue;
                }
                // The catch skips this by continuing, so the loop ends early only on success.
                break;
            }

            if (!isSuccess)
            {
                // Logged only after all 3 attempts fail; the caller then gets an exception.
                _log.ErrorFormat("Failed to send guest session.  UserSessionId = {0}", cmd.UserSessionId);
                throw new CommunicationException(string.Format("Failed to send guest session.  UserSessionId = {0}", cmd.UserSessionId));
            }
        }
    }
}

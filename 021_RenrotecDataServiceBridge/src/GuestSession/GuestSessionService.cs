/*
 * Receives guest session commands over WCF and relays each one to the guest session web service
 * through a new GuestSessionServiceWebBridgeProxy. All three handlers run inside a transaction
 * scope, and all turn any exception into a FaultException after logging it, so the operation and
 * its transaction fail. Only the session snapshot handler first probes the service with an HTTP
 * GET. The lock and unlock requests go straight to the proxy.
 */
using System;
using System.Linq;
using System.ServiceModel;
using Renrotec.Common.Utils;
using Renrotec.DataService.ServiceBus.Data;
using log4net;
using RestSharp;

namespace Renrotec.DataService.Bridge.GuestSession
{
    /// <summary>
    /// The service is a single instance with single concurrency, so snapshot, lock and unlock calls
    /// are processed one after another on one object.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single,
        ReleaseServiceInstanceOnTransactionComplete = false, Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class GuestSessionService : WsHttpClientBase, IGuestSessionService
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructors

        public GuestSessionService()
        {            
        }

        #endregion
        
        #region IGuestSessionService Send implementation
        
        [OperationBehavior(TransactionScopeRequired = true)]
        public void Handle(SaveUserSessionSnapshot cmd)
        {
            // As in the lock and unlock handlers, failures here are logged and rethrown, so the
            // transaction aborts and the snapshot stays queued.
            try
            {                
                // The same configured URL serves as the WCF endpoint and as the target of the
                // availability probe.
                EndpointAddress serviceAddress = new EndpointAddress(DataServiceSettings.GuestSessionWebServiceUrl);
       
                // Check if web service is up.
                var client = new RestClient(DataServiceSettings.GuestSessionWebServiceUrl);
                // This request is a default RestSharp GET with no resource, so it hits the
                // configured URL itself. Any status other than 200 is treated as unavailable.
                var apiRequest = new RestRequest();
                var apiResponse = client.Execute(apiRequest);

                if (apiResponse.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    // The catch below logs and rethrows this exception, so the snapshot is retried later.
                    throw new Exception("Service not available. Retry, queue and try later.");
                }

                // A new proxy is opened for every message. Its Dispose aborts the proxy if it
                // faulted, so an error in Handle is not replaced by a close failure.
                using (GuestSessionServiceWebBridgeProxy proxy = new GuestSessionServiceWebBridgeProxy(_wsHttpBinding, serviceAddress))
                {
                    // The user name and password are attached only when the inherited flag is set
                    // and the proxy exposes a credentials object.
                    if (_sendUserPassword && proxy.ClientCredentials != null)
                    {
                        proxy.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        proxy.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    Log.DebugFormat("Sending to HttpBridge:  User Session: {0} with State = {1}", cmd.UserSessionId, cmd.State);
                    proxy.Handle(cmd);
                }

            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception = {0}, Stack Trace = {1}, Inner Exception = {2}", ex.Message, ex.StackTrace, ex.InnerException);
                // The FaultException carries only the message text. The stack trace and inner
                // exception survive only in the log line above.
                throw new FaultException(ex.Message);
            }
        }

        /// <summary>
        /// Unlike the snapshot handler, this handler skips the HTTP probe. An unreachable service
        /// shows up as a WCF exception from proxy.Handle, which is then converted the same way.
        /// </summary>
        [OperationBehavior(TransactionScopeRequired = true)]
        public void Handle(LockCheckRequest cmd)
        {
            try
            {
                EndpointAddress serviceAddress = new EndpointAddress(DataServiceSettings.GuestSessionWebServiceUrl);

                using (GuestSessionServiceWebBridgeProxy proxy = new GuestSessionServiceWebBridgeProxy(_wsHttpBinding, serviceAddress))
                {
                    if (_sendUserPassword && proxy.ClientCredentials != null)
                    {
                        proxy.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        proxy.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    Log.DebugFormat("Sending to HttpBridge:  Lock Check: {0} ", cmd.CheckId);
                    proxy.Handle(cmd);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception = {0}, Stack Trace = {1}, Inner Exception = {2}", ex.Message, ex.StackTrace, ex.InnerException);
                throw new FaultException(ex.Message);
            }
        }

        /// <summary>
        /// This mirrors the lock handler: no probe, and every error is rethrown as a FaultException
        /// with the original message.
        /// </summary>
        [OperationBehavior(TransactionScopeRequired = true)]
        public void Handle(UnlockCheckRequest cmd)
        {
            try
            {
                EndpointAddress serviceAddress = new EndpointAddress(DataServiceSettings.GuestSessionWebServiceUrl);

                using (GuestSessionServiceWebBridgeProxy proxy = new GuestSessionServiceWebBridgeProxy(_wsHttpBinding, serviceAddress))
                {
                    if (_sendUserPassword && proxy.ClientCredentials != null)
                    {
                        proxy.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        proxy.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    Log.DebugFormat("Sending to HttpBridge:  Unlock Check: {0} ", cmd.CheckId);
                    proxy.Handle(cmd);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception = {0}, Stack Trace = {1}, Inner Exception = {2}", ex.Message, ex.StackTrace, ex.InnerException);
                throw new FaultException(ex.Message);
            }
        }

        #endregion



    }
}

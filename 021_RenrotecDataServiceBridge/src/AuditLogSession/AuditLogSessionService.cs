/*
 * Forwards an audit log session snapshot to a remote web service over WCF, opening a new proxy on
 * each call with the binding and credential flag inherited from WsHttpClientBase. Failures are not
 * rethrown: they are logged and turned into a false result, so the caller must check the return
 * value.
 */
using System;
using System.ServiceModel;
using Renrotec.DataService.ServiceBus.Data;
using log4net;
using Renrotec.Common.Utils;

namespace Renrotec.DataService.Bridge.AuditLogSession
{

    public class AuditLogSessionService : WsHttpClientBase, IAuditLogSessionService
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        #region Constructors

        public AuditLogSessionService()
        {
        }

        #endregion

        #region IAuditLogSessionService Send implementation

        /// <summary>
        /// Returns true once proxy.Handle has returned and the proxy has been disposed. It returns
        /// false on any exception, including a bad URL, a rejected call, or an error while closing
        /// the proxy at the end of the using block.
        /// </summary>
        public bool Handle(SaveAuditLogSessionSnapshot cmd)
        {
            var result = true;
            try
            {
                EndpointAddress serviceAddress = new EndpointAddress(DataServiceSettings.AuditLogSessionWebServiceUrl);

                using (var proxy = new AuditLogSessionServiceWebBridgeProxy(_wsHttpBinding, serviceAddress))
                {
                    // Credentials are set only when the inherited flag is on and the client
                    // exposes a credentials object. Otherwise the call goes out without a user
                    // name.
                    if (_sendUserPassword && proxy.ClientCredentials != null)
                    {
                        proxy.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        proxy.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    Log.DebugFormat("Sending to HttpBridge:  AduitLog Session: {0}", cmd.AuditLogSessionId);
                    proxy.Handle(cmd);
                }

            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception = {0}, Stack Trace = {1}, Inner Exception = {2}", ex.Message, ex.StackTrace, ex.InnerException);
                result = false;
            }
            return result;
        }

        #endregion
    }
}

/*
 * A thin WCF client that passes audit log snapshot commands to the remote service through a
 * channel typed by IAuditLogServiceWebBridge.
 */
using System.ServiceModel;
using Renrotec.DataService.ServiceBus.Data;

namespace Renrotec.DataService.Bridge.AuditLogSession
{
    [ServiceBehavior(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    class AuditLogSessionServiceWebBridgeProxy :
    ClientBase<IAuditLogServiceWebBridge>, IAuditLogServiceWebBridge
    {
        public AuditLogSessionServiceWebBridgeProxy() { }

        public AuditLogSessionServiceWebBridgeProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress address)
            : base(binding, address) { }

        public AuditLogSessionServiceWebBridgeProxy(string endpointConfigurationName)
            : base(endpointConfigurationName) { }

        public void Handle(SaveAuditLogSessionSnapshot cmd)
        {
            Channel.Handle(cmd);
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Close on a faulted ClientBase throws, so a faulted channel is aborted instead. This
        /// keeps the using block in the calling service from replacing the real error with a close
        /// failure.
        /// </summary>
        public void Dispose()
        {
            if (State == CommunicationState.Faulted)
            {
                Abort();
            }
            else
            {
                Close();
            }
        }

        #endregion
    }
    
}

/*
 * A WCF client over ISessionServiceWebBridge whose three Handle overloads pass snapshot, lock and
 * unlock commands unchanged to the channel. GuestSessionService builds one per message from an
 * explicit binding and address. The other constructors use a default or named endpoint
 * configuration instead.
 */
using System.ServiceModel;
using Renrotec.DataService.ServiceBus.Data;

namespace Renrotec.DataService.Bridge.GuestSession
{
    [ServiceBehavior(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    class GuestSessionServiceWebBridgeProxy :
    ClientBase<ISessionServiceWebBridge>, ISessionServiceWebBridge
    {
        public GuestSessionServiceWebBridgeProxy() { }

        public GuestSessionServiceWebBridgeProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress address)
            : base(binding, address) { }

        public GuestSessionServiceWebBridgeProxy(string endpointConfigurationName)
            : base(endpointConfigurationName) { }

        /// <summary>
        /// The call blocks until the channel returns, and exceptions from the remote service or
        /// transport propagate to the caller.
        /// </summary>
        public void Handle(SaveUserSessionSnapshot cmd)
        {
            Channel.Handle(cmd);
        }

        public void Handle(LockCheckRequest cmd)
        {
            Channel.Handle(cmd);
        }

        public void Handle(UnlockCheckRequest cmd)
        {
            Channel.Handle(cmd);
        }


        #region Implementation of IDisposable

        /// <summary>
        /// A faulted channel is aborted because Close would throw on it. Any other state is closed
        /// normally. The using blocks in GuestSessionService rely on this so they do not hide the
        /// error that caused the fault.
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

/*
 * A WCF client that implements `IPaidoutService` by passing each command through its channel,
 * built from either an explicit binding and endpoint or a named endpoint configuration.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using Renrotec.DataService.Bridge.PaidoutSession;
using Renrotec.DataService.ServiceBus.Data.Paidout;

namespace Renrotec.MoneyManagement
{
    internal class PaidoutServiceQueueProxy : ClientBase<IPaidoutService>, IPaidoutService
    {
        #region Constructors and Destructors

        public PaidoutServiceQueueProxy(Binding binding, EndpointAddress endpoint) : base(binding, endpoint)
        {
        }

        public PaidoutServiceQueueProxy(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        #endregion

        #region Implemented Interfaces

        #region IPaidoutService

        public void Handle(PaidoutDataCommand cmd)
        {
            Channel.Handle(cmd);
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // `Close` on a faulted channel throws, so a faulted proxy is aborted instead;
            // otherwise it closes gracefully.
            if (State == CommunicationState.Faulted)
            {
                Abort();
                return;
            }
            Close();
        }

        #endregion

        #endregion
    }
}

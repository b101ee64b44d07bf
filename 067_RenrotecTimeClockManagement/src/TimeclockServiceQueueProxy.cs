/*
 * A WCF client for ITimecardService that forwards each Handle command over its channel. Dispose
 * aborts a faulted channel instead of closing it, because Close on a faulted channel throws.
 */
using System.ServiceModel;
using Renrotec.DataService.Bridge.TimecardSession;
using Renrotec.DataService.ServiceBus.Data.Labor;

namespace Renrotec.TimeClockManagement
{
    internal class TimeclockServiceQueueProxy : ClientBase<ITimecardService>, ITimecardService
    {
        public TimeclockServiceQueueProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress endpoint) : base(binding, endpoint)
        {
        }

        public TimeclockServiceQueueProxy(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        public void Handle(LaborDataCommand cmd)
        {
            Channel.Handle(cmd);
        }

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
    }
}

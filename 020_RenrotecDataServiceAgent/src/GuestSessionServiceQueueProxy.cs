using Renrotec.DataService.Bridge.GuestSession;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Renrotec.DataService.Agent
{
    /// <summary>
    /// Usage
    /// Add message via msmq to proper queue
    /// <code>
    /// 
    ///using(GuestSessionServiceQueueProxy queueProxy = new GuestSessionServiceQueueProxy(bindingMsmq, epMsmq))
    ///    {
    ///       queueProxy.Handle(snapshot);
    ///    }
    /// 
    /// </code>
    /// </summary>
    internal class GuestSessionServiceQueueProxy : ClientBase<IGuestSessionService>, IGuestSessionService
    {
        public GuestSessionServiceQueueProxy(Binding binding, EndpointAddress endpoint)
            : base(binding, endpoint)
        {
        }
        public GuestSessionServiceQueueProxy(string endpointConfigurationName)
           : base(endpointConfigurationName) { }

        #region IGuestSessionService Members

        public void Handle(DataService.ServiceBus.Data.SaveUserSessionSnapshot cmd)
        {
            Channel.Handle(cmd);
        }

        public void Handle(DataService.ServiceBus.Data.LockCheckRequest cmd)
        {
            Channel.Handle(cmd);
        }

        public void Handle(DataService.ServiceBus.Data.UnlockCheckRequest cmd)
        {
            Channel.Handle(cmd);
        }

        public void Dispose()
        {
            if (this.State == CommunicationState.Faulted)
            {
                this.Abort();
            }
            else
            {
                this.Close();
            }
        }

        #endregion
    }
}

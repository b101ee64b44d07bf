using Renrotec.DataService.Bridge.AuditLogSession;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Renrotec.DataService.Agent
{
    /// <summary>
    /// Usage
    /// Add message via msmq to proper queue
    /// <code>
    /// 
    ///using(AuditLogSessionServiceQueueProxy queueProxy = new AuditLogSessionServiceQueueProxy(bindingMsmq, epMsmq))
    ///    {
    ///       queueProxy.Handle(snapshot);
    ///    }
    /// 
    /// </code>
    /// </summary>
    internal class AuditLogSessionServiceQueueProxy : ClientBase<IAuditLogSessionService>, IAuditLogSessionService
    {
        public AuditLogSessionServiceQueueProxy(Binding binding, EndpointAddress endpoint)
            : base(binding, endpoint)
        {
        }
        public AuditLogSessionServiceQueueProxy(string endpointConfigurationName)
           : base(endpointConfigurationName) { }

        #region IAuditLogSessionService Members

        public bool Handle(DataService.ServiceBus.Data.SaveAuditLogSessionSnapshot cmd)
        {
            return Channel.Handle(cmd);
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

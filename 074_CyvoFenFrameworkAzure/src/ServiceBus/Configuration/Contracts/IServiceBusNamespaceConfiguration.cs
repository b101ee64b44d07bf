/*
 * Read-only view of one named Service Bus namespace and the queues and topics listed under it.
 */
using System.Collections.Generic;

namespace CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts
{
    public interface IServiceBusNamespaceConfiguration
    {
        string Name { get; }

        IEnumerable<IQueueElement> Queues { get; }
        IEnumerable<ITopicElement> Topics { get; }
    }
}

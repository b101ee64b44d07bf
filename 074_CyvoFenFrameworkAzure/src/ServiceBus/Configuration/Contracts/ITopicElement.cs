/*
 * A configured topic: the common entity settings plus its named subscriptions.
 */
using System.Collections.Generic;

namespace CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts
{
    public interface ITopicElement : IServiceBusElement
    {
        IEnumerable<ISubscriptionElement> Subscriptions { get; }
    }
}

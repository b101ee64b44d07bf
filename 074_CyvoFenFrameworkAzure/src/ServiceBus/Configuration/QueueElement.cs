/*
 * Queue configuration element that adds no members beyond ServiceBusElementBase.
 */
using CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts;

namespace CyvoFen.Framework.Azure.ServiceBus.Configuration
{
    public class QueueElement : ServiceBusElementBase, IQueueElement
    {
    }
}

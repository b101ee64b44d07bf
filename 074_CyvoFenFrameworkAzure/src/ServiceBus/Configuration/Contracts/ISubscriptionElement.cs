/*
 * Read-only view of a topic subscription, identified only by its name.
 */
namespace CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts
{
    public interface ISubscriptionElement
    {
        string Name { get; }
    }
}

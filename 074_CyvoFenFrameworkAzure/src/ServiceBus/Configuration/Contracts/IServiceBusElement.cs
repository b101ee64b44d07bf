/*
 * Common settings of a Service Bus entity: name, path, connection string and enqueue delay in
 * minutes.
 */
namespace CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts
{
    public interface IServiceBusElement
    {
        string ConnectionString { get; }
        double EnqueueMinutesDelay { get; }
        string Name { get; }
        string Path { get; }
    }
}

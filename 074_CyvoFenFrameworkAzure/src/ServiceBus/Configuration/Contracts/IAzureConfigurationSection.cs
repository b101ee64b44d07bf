/*
 * Read-only view of the section as a whole: the Service Bus namespace and the Redis cache
 * settings.
 */
using CyvoFen.Framework.Azure.Redis.Configuration.Contracts;

namespace CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts
{
    public interface IAzureConfigurationSection
    {
        IServiceBusNamespaceConfiguration Namespace { get; }
        IRedisConfiguration RedisCache { get; }
    }
}

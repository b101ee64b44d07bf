/*
 * Maps a configuration section onto two optional child elements, a Service Bus namespace and a
 * Redis block, both read through the ConfigurationSection indexer. Each element sits behind a
 * private typed property that carries the attribute, and a public getter exposes it through its
 * read-only interface.
 */
using System.Configuration;

using CyvoFen.Framework.Azure.Redis.Configuration;
using CyvoFen.Framework.Azure.Redis.Configuration.Contracts;
using CyvoFen.Framework.Azure.ServiceBus.Configuration;
using CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts;

namespace CyvoFen.Framework.Azure.Configuration
{
    public class AzureConfigurationSection : ConfigurationSection, IAzureConfigurationSection
    {
        private const string RedisProperty = "redis";
        private const string ServiceBusNamespaceProperty = "serviceBus.namespace";

        /// <summary>
        /// Not required: when the element is absent, System.Configuration returns a default, unset
        /// element rather than null.
        /// </summary>
        [ConfigurationProperty(ServiceBusNamespaceProperty, IsRequired = false)]
        private ServiceBusNamespaceConfiguration NamespaceValue
        {
            get { return (ServiceBusNamespaceConfiguration)base[ServiceBusNamespaceProperty]; }
            set { base[ServiceBusNamespaceProperty] = value; }
        }

        /// <summary>
        /// Callers get only the interface, so the private setter stays unreachable from outside.
        /// </summary>
        public IServiceBusNamespaceConfiguration Namespace
        {
            get { return NamespaceValue; }
        }

        [ConfigurationProperty(RedisProperty, IsRequired = false)]
        private RedisConfiguration RedisCacheValue
        {
            get { return (RedisConfiguration)base[RedisProperty]; }
            set { base[RedisProperty] = value; }
        }

        public IRedisConfiguration RedisCache
        {
            get { return RedisCacheValue; }
        }
    }
}

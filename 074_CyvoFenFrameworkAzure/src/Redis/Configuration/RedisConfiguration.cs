/*
 * Binds the required connections collection of the Redis configuration element and exposes its
 * entries as IRedisConnection values, without exposing the collection type to callers.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

using CyvoFen.Framework.Azure.Redis.Configuration.Contracts;

namespace CyvoFen.Framework.Azure.Redis.Configuration
{
    public class RedisConfiguration : ConfigurationElement, IRedisConfiguration
    {
        private const string ConnectionsProperty = "connections";

        [ConfigurationProperty(ConnectionsProperty, IsRequired = true)]
        [ConfigurationCollection(typeof(RedisConfigurationCollection))]
        public RedisConfigurationCollection CacheConnections
        {
            // The as-cast plus null-coalescing turns a missing or mistyped value into an empty
            // collection, so Connections never sees null.
            get { return base[ConnectionsProperty] as RedisConfigurationCollection ?? new RedisConfigurationCollection(); }
            private set { base[ConnectionsProperty] = value; }
        }

        public IEnumerable<IRedisConnection> Connections
        {
            // Cast is lazy: each enumeration walks the current collection again.
            get { return CacheConnections.Cast<IRedisConnection>(); }
        }
    }
}

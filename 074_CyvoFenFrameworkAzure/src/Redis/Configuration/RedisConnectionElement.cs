/*
 * Maps a Redis connection entry in an XML configuration section onto typed properties, and maps
 * each nested expiration entry onto a name paired with a TimeSpan. Every accessor reads and writes
 * the element's indexed property bag, which the .NET configuration system fills when it loads the
 * section, so the attribute-name constants are the only link between the XML and the code.
 * Expirations exposes the nested collection through the IRedisValueExpiration contract rather than
 * the concrete collection type.
 */
using System;
using System.Configuration;
using System.Linq;
using CyvoFen.Framework.Azure.Redis.Configuration.Contracts;

namespace CyvoFen.Framework.Azure.Redis.Configuration
{
    public class RedisConnectionElement : ConfigurationElement, IRedisConnection
    {

        /// <summary>
        /// Each constant is used twice, as the XML attribute name in its ConfigurationProperty
        /// attribute and as the indexer key in the accessor, so both uses must stay the same key or
        /// the lookup breaks.
        /// </summary>
        private const string AccessKeyProperty = "accessKey";
        private const string CacheAddressProperty = "cacheAddress";
        private const string ConnectionOptionsProperty = "connectionOptions";
        private const string ExpirationsProperty = "expirations";
        private const string NameProperty = "name";

        [ConfigurationProperty(NameProperty, IsRequired = true)]
        public string Name
        {
            get { return (string)base[NameProperty]; }
            private set { base[NameProperty] = value; }
        }

        /// <summary>
        /// Attributes marked IsRequired make loading the section fail with a configuration error
        /// when they are missing from the XML.
        /// </summary>
        [ConfigurationProperty(AccessKeyProperty, IsRequired = true)]
        public string AccessKey
        {
            get { return (string)base[AccessKeyProperty]; }
            private set { base[AccessKeyProperty] = value; }
        }

        [ConfigurationProperty(CacheAddressProperty, IsRequired = true)]
        public string CacheAddress
        {
            get { return (string)base[CacheAddressProperty]; }
            private set { base[CacheAddressProperty] = value; }
        }

        [ConfigurationProperty(ConnectionOptionsProperty, IsRequired = false)]
        public string ConnectionOptions
        {
            get { return (string)base[ConnectionOptionsProperty]; }
            private set { base[ConnectionOptionsProperty] = value; }
        }

        [ConfigurationProperty(ExpirationsProperty, IsRequired = false)]
        [ConfigurationCollection(typeof(RedisConfigurationCollection))]
        public RedisValueExpirationCollection TimeExpirations
        {
            // The as-cast with a null fallback returns a fresh, empty collection that is not
            // stored in the element, so anything added to it is lost on the next read.
            get { return (base[ExpirationsProperty] as RedisValueExpirationCollection) ?? new RedisValueExpirationCollection(); }
            private set { base[ExpirationsProperty] = value; }
        }

        public System.Collections.Generic.IEnumerable<IRedisValueExpiration> Expirations
        {
            // Cast is deferred, so each item is converted only as the caller enumerates, and an
            // item that does not implement IRedisValueExpiration throws InvalidCastException at
            // that point.
            get { return TimeExpirations.Cast<IRedisValueExpiration>(); }
        }
    }

    public class RedisValueExpirationElement : ConfigurationElement, IRedisValueExpiration
    {
        private const string NameProperty = "name";
        private const string ValueExpirationroperty = "valueExpiration";

        [ConfigurationProperty(NameProperty, IsRequired = true)]
        public string Name
        {
            get { return (string)base[NameProperty]; }
            private set { base[NameProperty] = value; }
        }

        [ConfigurationProperty(ValueExpirationroperty, IsRequired = true)]
        public TimeSpan ValueExpiration
        {
            // The configuration system converts the attribute text to a TimeSpan, so
            // valueExpiration="00:05:00" reads back as five minutes.
            get { return (TimeSpan)base[ValueExpirationroperty]; }
            private set { base[ValueExpirationroperty] = value; }
        }
    }
}

/*
 * Holds the named expiration elements. Each entry is keyed by its Name, and the base class builds
 * new entries through CreateNewElement when it reads the configuration file.
 */
using System.Configuration;

using CyvoFen.Framework.Azure.Redis.Configuration.Contracts;

namespace CyvoFen.Framework.Azure.Redis.Configuration
{
    public class RedisValueExpirationCollection : ConfigurationElementCollection
    {
        public RedisValueExpirationElement this[int index]
        {
            get { return BaseGet(index) as RedisValueExpirationElement; }
            // Removes any element at the index, then inserts the new one at the same position, so
            // the order of the other entries is kept.
            private set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new RedisValueExpirationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((RedisValueExpirationElement)element).Name;
        }
    }
}

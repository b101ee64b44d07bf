/*
 * Holds the Redis connection elements. The base class identifies each entry by its Name, and this
 * type supplies both the element factory and that key.
 */
using System.Configuration;

using CyvoFen.Framework.Azure.Redis.Configuration.Contracts;

namespace CyvoFen.Framework.Azure.Redis.Configuration
{
    public class RedisConfigurationCollection : ConfigurationElementCollection
    {
        public RedisConnectionElement this[int index]
        {
            get { return BaseGet(index) as RedisConnectionElement; }
            // Replaces an entry in place: any element at the index is removed first, then the new
            // one is inserted at the same position.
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
            return new RedisConnectionElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The direct cast assumes the base only passes elements made by CreateNewElement.
            return ((RedisConnectionElement)element).Name;
        }
    }
}

/*
 * Holds a topic's subscription elements. Each entry is keyed by its Name, and the base class
 * creates new entries through CreateNewElement while it parses the configuration.
 */
using System.Configuration;

using CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts;

namespace CyvoFen.Framework.Azure.ServiceBus.Configuration
{
    public class SubscriptionElementCollection : ConfigurationElementCollection
    {
        public SubscriptionElement this[int index]
        {
            get { return BaseGet(index) as SubscriptionElement; }
            // Removes any existing element at the index, then inserts the new one there, so the
            // positions of the other entries stay the same.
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
            return new SubscriptionElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((SubscriptionElement)element).Name;
        }
    }
}

/*
 * Holds topic elements, keyed by each topic's Name, and creates a new TopicElement for every entry
 * the base class parses.
 */
using System.Configuration;

using CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts;

namespace CyvoFen.Framework.Azure.ServiceBus.Configuration
{
    public class TopicElementCollection : ConfigurationElementCollection
    {
        public TopicElement this[int index]
        {
            get { return BaseGet(index) as TopicElement; }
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
            return new TopicElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((TopicElement)element).Name;
        }
    }
}

/*
 * Exposes a configuration collection of QueueElement entries, each created through
 * CreateNewElement and keyed by its Name.
 */
using System.Configuration;

namespace CyvoFen.Framework.Azure.ServiceBus.Configuration
{
    public class QueueElementCollection : ConfigurationElementCollection
    {
        public QueueElement this[int index]
        {
            get { return BaseGet(index) as QueueElement; }
            // The private setter replaces whatever entry sits at the index by removing it before
            // inserting the new one at that position.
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
            return new QueueElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((QueueElement)element).Name;
        }
    }
}

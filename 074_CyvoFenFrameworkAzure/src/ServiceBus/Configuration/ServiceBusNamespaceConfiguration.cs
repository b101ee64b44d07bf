/*
 * Reads one named Service Bus namespace entry, together with its nested queue and topic lists,
 * from configuration. The XML collections are bound to private typed properties that use queue and
 * topic as their child tag names. The public Queues and Topics properties re-expose those
 * collections through the contract interfaces.
 */
using System.Configuration;
using System.Linq;
using CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts;
using System.Collections.Generic;

namespace CyvoFen.Framework.Azure.ServiceBus.Configuration
{
    public class ServiceBusNamespaceConfiguration : ConfigurationElement, IServiceBusNamespaceConfiguration
    {
        private const string NameProperty = "name";
        private const string QueuesProperty = "queues";		
        private const string QueueItemName = "queue";
        private const string TopicsProperty = "topics";
        private const string TopicItemName = "topic";

		[ConfigurationProperty(NameProperty, IsRequired = true)]
        public string Name
        {
            get { return (string)base[NameProperty]; }
            private set { base[NameProperty] = value; }
        }

        [ConfigurationProperty(QueuesProperty, IsRequired=true)]
        [ConfigurationCollection(typeof(QueueElementCollection), AddItemName = QueueItemName)]
		private QueueElementCollection ConfiguredQueues 
		{
			// The direct cast throws if the stored value has some other type, and only a null
			// falls back to a new empty collection, which is not kept in the element.
			get { return ((QueueElementCollection)(base[QueuesProperty])) ?? new QueueElementCollection(); }
		}

        [ConfigurationProperty(TopicsProperty, IsRequired=true)]
        [ConfigurationCollection(typeof (TopicElementCollection), AddItemName = TopicItemName)]
        private TopicElementCollection ConfiguredTopics
        {
            get { return ((TopicElementCollection)(base[TopicsProperty])) ?? new TopicElementCollection(); }
        }

        public IEnumerable<IQueueElement> Queues
        {
            // Cast is lazy, so an element that does not implement IQueueElement throws
            // InvalidCastException only when enumeration reaches it.
            get { return ConfiguredQueues.Cast<IQueueElement>(); }
        }

        public IEnumerable<ITopicElement> Topics
        {
            get { return ConfiguredTopics.Cast<ITopicElement>(); }
        }
    }
}

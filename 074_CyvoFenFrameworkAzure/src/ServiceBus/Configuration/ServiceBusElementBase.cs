/*
 * Declares configuration elements for Service Bus settings: an abstract base that carries the
 * connection string, an optional enqueue delay, a name and a path for its subclasses, and a
 * subscription element that holds only a name. Values live in the ConfigurationElement property
 * bag, which is filled when the configuration section loads, and each getter reads them back by
 * casting the indexer result.
 */
using System.Configuration;
using CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts;

namespace CyvoFen.Framework.Azure.ServiceBus.Configuration
{
    public abstract class ServiceBusElementBase : ConfigurationElement, IServiceBusElement
    {
		private const string ConnectionStringProperty = "connectionString";
		private const string EnqueueMinutesDelayProperty = "enqueueMinutesDelay";
        private const string NameProperty = "name";
        private const string PathProperty = "path";

		/// <summary>
		/// Loading the section fails with a configuration error when an attribute marked IsRequired
		/// is absent from the XML.
		/// </summary>
		[ConfigurationProperty(ConnectionStringProperty, IsRequired = true)]
        public string ConnectionString
		{
			get { return (string)base[ConnectionStringProperty]; }
			private set { base[ConnectionStringProperty] = value; }
		}

		[ConfigurationProperty(EnqueueMinutesDelayProperty, IsRequired = false)]
		public double EnqueueMinutesDelay
		{
			// The stored object is unboxed straight to double, so the property bag must hold a
			// double under this key or the cast throws.
			get { return (double)base[EnqueueMinutesDelayProperty]; }
			private set { base[EnqueueMinutesDelayProperty] = value; }
		}

		[ConfigurationProperty(NameProperty, IsRequired = true)]
        public string Name
        {
            get { return (string)base[NameProperty]; }
            private set { base[NameProperty] = value; }
        }

        [ConfigurationProperty(PathProperty, IsRequired = true)]
        public string Path
        {
            get { return (string)base[PathProperty]; }
            private set { base[PathProperty] = value; }
        }
    }

    public class SubscriptionElement : ConfigurationElement, ISubscriptionElement
    {
        private const string NameProperty = "name";

        [ConfigurationProperty(NameProperty, IsRequired = true)]
        public string Name
        {
            get { return (string)base[NameProperty]; }
            private set { base[NameProperty] = value; }
        }
    }
}

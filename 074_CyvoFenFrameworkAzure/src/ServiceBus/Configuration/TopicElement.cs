/*
 * Extends the common Service Bus entity element with an optional subscriptions collection, whose
 * items are written as subscription elements, and exposes those items to callers as
 * ISubscriptionElement.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

using CyvoFen.Framework.Azure.ServiceBus.Configuration.Contracts;

namespace CyvoFen.Framework.Azure.ServiceBus.Configuration
{
    public class TopicElement : ServiceBusElementBase, ITopicElement
    {
        private const string SubscriptionsProperty = "subscriptions";
        private const string SubscriptionItemName = "subscription";

        [ConfigurationProperty(SubscriptionsProperty, IsRequired = false)]
        [ConfigurationCollection(typeof(SubscriptionElementCollection), AddItemName = SubscriptionItemName)]
        private SubscriptionElementCollection TopicSubscriptions
        {
            // This uses a direct cast rather than as, so a value of another type would throw,
            // while null falls back to a new empty collection.
            get { return (SubscriptionElementCollection)base[SubscriptionsProperty] ?? new SubscriptionElementCollection(); }
        }

        public IEnumerable<ISubscriptionElement> Subscriptions
        {
            // Cast is lazy and re-reads the collection on each enumeration.
            get { return TopicSubscriptions.Cast<ISubscriptionElement>(); }
        }
    }
}

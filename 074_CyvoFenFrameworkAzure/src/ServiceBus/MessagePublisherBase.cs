/*
 * Copies caller-supplied properties and the standard id, routing, scheduling and sub-message
 * settings onto an outgoing BrokeredMessage. The queue service calls SetProperties first and then
 * SetDefaultMessageProperties. SetProperties hands each pair to ThrowIf with a predicate that
 * matches the two sub-message keys, because SetDefaultMessageProperties adds those keys itself on
 * every message.
 */
using System.Collections.Generic;
using Microsoft.ServiceBus.Messaging;
using CyvoFen.Framework.Core.Extensions;

namespace CyvoFen.Framework.Azure.ServiceBus {
    public abstract class MessagePublisherBase {
        public void SetProperties ( IDictionary<string,object> properties, BrokeredMessage brokeredMessage) {
            if ( properties != null) {
                foreach ( KeyValuePair<string, object> property in properties ) {
                    property.ThrowIf( "properties", (pair) => string.Equals(pair.Key, "SubMessageNumber") || string.Equals(pair.Key, "SubMessageTotal"), "");
                    // Letting SubMessageNumber or SubMessageTotal through here would make the
                    // later Add calls in SetDefaultMessageProperties hit a key that already
                    // exists.
                    brokeredMessage.Properties.Add( property );
                }
            }
        }

        public  void SetDefaultMessageProperties(
            BrokeredMessage brokeredMessage,
            string messageId,
            string sessionId,
            string partitionKey,
            double messageEnqueueMinuteDelay,
            System.DateTime? scheduledEnqueTimeUtc,
            int subMessageNumber = 0,
            int subMessageTotal = 1,
            IDictionary<string, object> messageProperties = null) {
                if ( !string.IsNullOrWhiteSpace( messageId)) {
                    brokeredMessage.MessageId = messageId;
                }

                // A session id takes priority, so a partition key is applied only when the session
                // id is null or whitespace.
                if (!string.IsNullOrWhiteSpace(sessionId)) {
                    brokeredMessage.SessionId = sessionId;
                }
                else if (!string.IsNullOrWhiteSpace(partitionKey)) {
                    brokeredMessage.PartitionKey = partitionKey;
                }

                // Scheduling needs both a base time and a positive delay: base 12:00 UTC with
                // delay 1.5 gives 12:01:30, while a delay of 0 leaves the message for immediate
                // delivery.
                if (scheduledEnqueTimeUtc.HasValue && messageEnqueueMinuteDelay > 0) {
                    var enqueueTime = scheduledEnqueTimeUtc.Value.AddMinutes(messageEnqueueMinuteDelay);

                    brokeredMessage.ScheduledEnqueueTimeUtc = enqueueTime;
                }
                
                // Both keys are written on every message, and the defaults 0 and 1 mark a message
                // that stands alone.
                brokeredMessage.Properties.Add("SubMessageTotal", subMessageTotal);
                brokeredMessage.Properties.Add("SubMessageNumber", subMessageNumber);
            }
    }
}

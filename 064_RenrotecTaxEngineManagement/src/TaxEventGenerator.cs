/*
 * Builds tax-calculation update messages and pushes them to subscribers through an Rx subject.
 * Each Create method starts from a shared skeleton on the check/order topic, with the
 * TaxCalculationUpdated event, normal priority, and the caller's session and broadcast flag. It
 * then attaches an XML payload that names what changed. SendMessages pushes each message, paired
 * with its own topic, into the subject, and subscribers receive it through PublishedMessages.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.Common.Topic;
using log4net;

namespace Renrotec.TaxEngine.Management
{
    public class TaxEventGenerator
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; }

        private readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();


        public TaxEventGenerator()
        {
            // Synchronize serializes notifications, so observers never receive overlapping OnNext
            // calls when SendMessages runs on several threads at once.
            PublishedMessages = _publishedMessages.Synchronize();
        }

        public void SendMessages(IEnumerable<RenrotecMessage> messages)
        {
            foreach (var message in messages)
            {
                // Each message has its own try, so an exception raised by a subscriber during
                // OnNext is logged and the loop moves on to the next message.
                try
                {
                    // The tuple pairs each message with its own Topic; every message built in this
                    // class uses CheckOrderTopic.
                    _publishedMessages.OnNext(Tuple.Create(message.Topic, message));
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }
        }

        public RenrotecMessage CreateOrderItemUpdatedMessage(Guid deviceId, Guid sessionId, bool broadcastMessages)
        {
            var message = CreateMessageSkeleton(deviceId, sessionId, broadcastMessages);
            // The payload's event and entity names are the only differences between the three
            // Create methods.
            var payloadData = new PayloadData<TaxCalculationEventData>("OrderItemsUpdated", "OrderItem") { Device = deviceId };
            message.Payload = message.ToXmlString(payloadData.ToXmlElement());
            return message;
        }

        public RenrotecMessage CreateGratuityUpdatedMessage(Guid deviceId, Guid sessionId, bool broadcastMessages)
        {
            var message = CreateMessageSkeleton(deviceId, sessionId, broadcastMessages);
            var payloadData = new PayloadData<TaxCalculationEventData>("GratuityUpdated", "Gratuity") { Device = deviceId };
            message.Payload = message.ToXmlString(payloadData.ToXmlElement());
            return message;
        }

        private RenrotecMessage CreateMessageSkeleton(Guid deviceId, Guid sessionId, bool broadcastMessages)
        {
            return new RenrotecMessage(RenrotecTopic.CheckOrderTopic, RenrotecEvent.TaxCalculationUpdated, deviceId, MessagePriorityType.Normal)
            {
                SessionId = sessionId,
                BroadcastLocalMessages = broadcastMessages
            };
        }

        public RenrotecMessage CreateCheckUpdateMessage(Guid deviceId, Guid sessionId, bool broadcastMessages)
        {
            var message = CreateMessageSkeleton(deviceId, sessionId, broadcastMessages);
            var payloadData = new PayloadData<TaxCalculationEventData>("CheckUpdated", "Check") { Device = deviceId };
            message.Payload = message.ToXmlString(payloadData.ToXmlElement());
            return message;
        }
    }
}

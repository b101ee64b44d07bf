/*
 * Wraps one Service Bus queue as both publisher and subscriber of bodies of type T. The
 * constructor opens a PeekLock QueueClient for normal traffic and a ReceiveAndDelete receiver on
 * the queue's dead-letter path. Each send builds a BrokeredMessage, applies caller properties
 * through SetProperties, then ids, scheduling and sub-message numbers through
 * SetDefaultMessageProperties, and then sends it. Abandon, Complete and DeadLetter accept only
 * IServiceBusMessage<T> instances, such as those Receive returns. Dispose closes both clients.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ServiceBus.Messaging;
using CyvoFen.Framework.Azure.ServiceBus.Contracts;
using CyvoFen.Framework.Azure.ServiceBus.Topics.Contracts;
using CyvoFen.Framework.Core.Extensions;

namespace CyvoFen.Framework.Azure.ServiceBus.Queue {
    public class QueueClientService<T> : MessagePublisherBase, IMessagePublisher<T>, IMessageSubscriber<T>, IDisposable {
        /// <summary>
        /// Delay in minutes, rejected if negative. It is added to the send time, and 0 means no
        /// scheduling.
        /// </summary>
        private readonly double _messageEnqueueMinuteDelay;
        private MessageReceiver _deadLetterReceiver;
        private QueueClient _queueClient;

        public QueueClientService( string connectionString, string queuePath, double messageEnqueueMinuteDelay, int prefetchCount) {
            connectionString.ThrowIfNullOrWhiteSpace("connectionString");
            queuePath.ThrowIfNullOrWhiteSpace("queuePath");

            _messageEnqueueMinuteDelay = messageEnqueueMinuteDelay.ThrowIf("_messageEnqueueMinuteDelay", delay => delay < 0, "");

            var messagingFactory = MessagingFactory.CreateFromConnectionString(connectionString );

            var deadLetterQueuePath = QueueClient.FormatDeadLetterPath(queuePath);
            // In ReceiveAndDelete mode, dead-letter messages are removed from the broker as soon
            // as they are received, so there is nothing left to settle afterwards.
            _deadLetterReceiver = messagingFactory.CreateMessageReceiver(deadLetterQueuePath, ReceiveMode.ReceiveAndDelete);

            // In PeekLock mode, received messages stay locked on the queue until they are
            // completed, abandoned or dead-lettered.
            _queueClient = QueueClient.CreateFromConnectionString(connectionString, queuePath, ReceiveMode.PeekLock);

            // A prefetch count of zero or below leaves the client's own default in place.
            if ( prefetchCount > 0 ) {
                _queueClient.PrefetchCount = prefetchCount;
            }
        }

        /// <summary>
        /// Abandoning releases the lock so the queue can deliver the message again.
        /// </summary>
        public Task Abandon(CancellationToken ct, IMessage<T> message) {
            var brokeredMessage = GetFromMessage( message);
            return brokeredMessage.Abandon(ct);
        }

        public Task Complete(CancellationToken ct, IMessage<T> message) {
            var brokeredMessage = GetFromMessage(message);
            return brokeredMessage.Complete(ct);
        }

        public Task DeadLetter(CancellationToken ct, IMessage<T> message) {
            var brokeredMessage = GetFromMessage(message);
            return brokeredMessage.DeadLetter(ct);
        }
        
        /// <summary>
        /// A null sessionId accepts whichever session is available next. Otherwise the named
        /// session is requested. In both cases the result is wrapped in ServiceBusSession.
        /// </summary>
        public async Task<IServiceBusSession> GetSession(CancellationToken ct, string sessionId = null) {
            var session = await ( sessionId != null ? _queueClient.AcceptMessageSessionAsync(sessionId) : _queueClient.AcceptMessageSessionAsync());

            if ( session != null ) {
                return new ServiceBusSession(session);
            }

            return null;
        }

        /// <summary>
        /// A null result from ReceiveAsync, meaning nothing arrived within the receive wait, is
        /// passed on as null rather than wrapped.
        /// </summary>
        public async Task<IMessage<T>> Receive(CancellationToken ct) {
            var message = await _queueClient.ReceiveAsync();

            if (message != null) {
                return new ServiceBusMessage<T>(message);
            }

            return null;
        }

        public async Task<IMessage<T>> ReceiveFromDeadLetterQueue(CancellationToken ct) {
            var message = await _deadLetterReceiver.ReceiveAsync();

            if (message != null) {
                return new ServiceBusMessage<T>(message);
            }

            return null;
        }

        /// <summary>
        /// Settlement needs the underlying broker message, so any other IMessage&lt;T&gt;
        /// implementation is refused with NotSupportedException.
        /// </summary>
        private IServiceBusMessage<T> GetFromMessage(IMessage<T> message) {
            var brokeredMessage = message as IServiceBusMessage<T>;
            if (!(message is IServiceBusMessage<T> )) {
                throw new NotSupportedException("Message type " + message.GetType() + " is not supported.");
            }

            return brokeredMessage;
        }

        /// <summary>
        /// Forwards to the full overload with no message id, session, partition key or extra
        /// properties.
        /// </summary>
        public Task Send(CancellationToken ct, T body) {
            return Send(ct, body, null, null, null, null);
        }

        public async Task Send(CancellationToken ct, T body, string messageId = null, string sessionId = null, string partitionKey = null,
            IDictionary<string, object> properties = null) {
                // Stream bodies are refused here because SendStream builds the message from the
                // stream directly rather than from a serialized object.
                typeof(T).ThrowIf(
                    "body", 
                    bodyType => bodyType == typeof(Stream), 
                    "Body property is of type Stream. Use SendStream instead." );

            var brokeredMessage = new BrokeredMessage(body);

            // Caller properties go in before the defaults so that the reserved-key check runs
            // before those keys are added.
            SetProperties( properties, brokeredMessage);

            // The delay is measured from the current UTC time, so a delay of 5 schedules the
            // message 5 minutes after this call.
            SetDefaultMessageProperties(brokeredMessage, messageId, sessionId, partitionKey, _messageEnqueueMinuteDelay,
                DateTime.UtcNow);

            await _queueClient.SendAsync(brokeredMessage);

            // The token is checked only after SendAsync finishes, so a cancellation raised here
            // does not undo a message that was already sent.
            ct.ThrowIfCancellationRequested();
        }

        public async Task SendBatch(CancellationToken ct, IEnumerable<KeyValuePair<string, T>> messageBodyEnumerable, string sessionId = null,
            string partitionKey = null) {
            // A single timestamp is taken for the whole batch, so every message in it gets the
            // same scheduled enqueue time.
            var messageEnqueueTime = DateTime.UtcNow;
            // Each key becomes the MessageId and each value the body. Batch messages get no caller
            // properties. The Stream check runs inside the projection, so it does not run at all
            // for an empty sequence.
            var messageArray = messageBodyEnumerable.Select(pair => {
                typeof (T).ThrowIf(
                    "messageBodyEnumerable",
                    bodyType => bodyType == typeof(Stream),
                    "messageBodyEnumerable contains a value which is of type Stream. Please all values of messageBodyEnumerable to Stream and use SendStream instead.");

                var brokeredMessage = new BrokeredMessage(pair.Value);
                SetDefaultMessageProperties(brokeredMessage, pair.Key, sessionId, partitionKey, _messageEnqueueMinuteDelay,
                    messageEnqueueTime);

                return brokeredMessage;
            }).ToArray();

            await _queueClient.SendBatchAsync(messageArray);

            ct.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// With ownsStream set, the message takes over disposal of the stream. No partition key is
        /// applied on this path.
        /// </summary>
        public async Task SendStream(CancellationToken ct, Stream stream, bool ownsStream, string messageId = null, string sessionId = null,
            IDictionary<string, object> properties = null) {
            var brokeredMessage = new BrokeredMessage(stream, ownsStream);

             SetProperties( properties, brokeredMessage);

            SetDefaultMessageProperties(brokeredMessage, messageId, sessionId, null, _messageEnqueueMinuteDelay, DateTime.UtcNow);

            await _queueClient.SendAsync(brokeredMessage);

            ct.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// The session id groups the parts of a split payload, and each part carries its position
        /// and the total count as the SubMessageNumber and SubMessageTotal properties. No message
        /// id is set.
        /// </summary>
        public async Task SendSubMessage(CancellationToken ct, T body, string sessionId, int subMessageNumber, int subMessagesTotal,
            IDictionary<string, object> properties = null) {
                typeof(T).ThrowIf(
                    "body", 
                    bodyType => bodyType == typeof(Stream), 
                    "Body property is of type Stream. Use SendSubMessageStream instead." );

            var brokeredMessage = new BrokeredMessage(body);

             SetProperties( properties, brokeredMessage);

            SetDefaultMessageProperties(brokeredMessage, null, sessionId, null, _messageEnqueueMinuteDelay, DateTime.UtcNow, subMessageNumber,
                subMessagesTotal);

            await _queueClient.SendAsync(brokeredMessage);

            ct.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// This is the stream form of SendSubMessage, and it also accepts an optional message id.
        /// </summary>
        public async Task SendSubMessageStream(CancellationToken ct, Stream stream, bool ownsStream, string sessionId, int subMessageNumber,
            int subMessagesTotal, string messageId = null,
            IDictionary<string, object> properties = null) {
            var brokeredMessage = new BrokeredMessage(stream, ownsStream);

             SetProperties( properties, brokeredMessage);

            SetDefaultMessageProperties(brokeredMessage, messageId, sessionId, null, _messageEnqueueMinuteDelay, DateTime.UtcNow, subMessageNumber,
                subMessagesTotal);

            await _queueClient.SendAsync(brokeredMessage);

            ct.ThrowIfCancellationRequested();
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// The flag makes repeated calls harmless: the second call finds disposedValue set and does
        /// nothing. Clearing the fields drops the references to the closed clients.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!disposedValue) {
                if (disposing) {
                    _deadLetterReceiver.Close();
                    _deadLetterReceiver = null;

                    _queueClient.Close();
                    _queueClient = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose() {
            Dispose(true);
        }
        #endregion
    }
}

/*
 * Wraps a topic subscription client, plus a peek-lock receiver on that subscription's dead-letter
 * queue, behind the subscriber interface. Messages and sessions from the SDK are wrapped in
 * ServiceBusMessage and ServiceBusSession, and settlement calls are forwarded to those wrappers.
 * Both SDK clients are created in the constructor and closed on Dispose, so the instance must not
 * be used afterwards.
 */
using System;
using System.Threading;
using Microsoft.ServiceBus.Messaging;
using CyvoFen.Framework.Azure.ServiceBus.Contracts;
using CyvoFen.Framework.Azure.ServiceBus.Topics.Contracts;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Logging;
using System.Threading.Tasks;

namespace CyvoFen.Framework.Azure.ServiceBus.Topics
{
    /// <summary>
    /// A wrapper around Microsoft.ServiceBus.Messaging.SubscriptionClient
    /// </summary>
    public class SubscriptionClientService<T> : IMessageSubscriber<T>, IDisposable
    {
        private MessageReceiver _deadLetterReceiver;
        private SubscriptionClient _subscriptionClient;

        public SubscriptionClientService(string connectionString, string topicPath, string subscriptionName, int prefetchCount)
        {
            connectionString.ThrowIfNullOrWhiteSpace(nameof(connectionString));
            topicPath.ThrowIfNullOrWhiteSpace(nameof(topicPath));
            subscriptionName.ThrowIfNullOrWhiteSpace(nameof(subscriptionName));

            // The dead-letter receiver comes from a MessagingFactory on the same connection string
            // and reads the dead-letter path formatted for this topic and subscription.
            var factory = MessagingFactory.CreateFromConnectionString(connectionString);
            var deadLetterPath = SubscriptionClient.FormatDeadLetterPath(topicPath, subscriptionName);
            _deadLetterReceiver = factory.CreateMessageReceiver(deadLetterPath, ReceiveMode.PeekLock);
            _subscriptionClient = SubscriptionClient.CreateFromConnectionString(connectionString, topicPath, subscriptionName);

            // A count of zero or less leaves the client's default prefetch setting unchanged.
            if (prefetchCount > 0)
                _subscriptionClient.PrefetchCount = prefetchCount;
        }

        #region Message Aggregator

        public Task Abandon(CancellationToken ct, IMessage<T> message)
        {
            return GetFromMessage(message).Abandon(ct);
        }

        public Task Complete(CancellationToken ct, IMessage<T> message)
        {
            return GetFromMessage(message).Complete(ct);
        }

        /// <summary>
        /// A given sessionId accepts that specific session, while null accepts whichever session is
        /// available; the aggregator treats a TimeoutException from here as no session being
        /// available.
        /// </summary>
        public async Task<IServiceBusSession> GetSession(CancellationToken ct, string sessionId = null)
        {
            var session = await (sessionId != null
                ? _subscriptionClient.AcceptMessageSessionAsync(sessionId)
                : _subscriptionClient.AcceptMessageSessionAsync());

            return session != null ? new ServiceBusSession(session) : null;
        }

        public Task DeadLetter(CancellationToken ct, IMessage<T> message)
        {
            return GetFromMessage(message).DeadLetter(ct);
        }

        /// <summary>
        /// Settlement works only on messages that implement IServiceBusMessage; any other IMessage
        /// implementation raises NotSupportedException.
        /// </summary>
        private IServiceBusMessage<T> GetFromMessage(IMessage<T> message)
        {
            var serviceBusMessage = message as IServiceBusMessage<T>;
            if (!(message is IServiceBusMessage<T>))
                throw new NotSupportedException("Message type " + message.GetType() + " is not supported.");

            return serviceBusMessage;
        }

        #endregion

        public async Task<IMessage<T>> Receive(CancellationToken ct)
        {
            // Returns null when the SDK receive yields no message, so callers must check the
            // result before using it.
            var nativeMessage = await _subscriptionClient.ReceiveAsync();
            return nativeMessage != null ? new ServiceBusMessage<T>(nativeMessage) : null;
        }

        public async Task<IMessage<T>> ReceiveFromDeadLetterQueue(CancellationToken ct)
        {
            var nativeMessage = await _deadLetterReceiver.ReceiveAsync();
            return nativeMessage != null ? new ServiceBusMessage<T>(nativeMessage) : null;
        }

        #region IDisposable Support

        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Closes the dead-letter receiver before the subscription client and nulls both,
                // and disposedValue makes repeated calls do nothing.
                if (disposing)
                {
                    _deadLetterReceiver.Close();
                    _deadLetterReceiver = null;

                    _subscriptionClient.Close();
                    _subscriptionClient = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}

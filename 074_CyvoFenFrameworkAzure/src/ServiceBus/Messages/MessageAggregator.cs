/*
 * Rebuilds one object of type T from a Service Bus session whose sub-messages each carry a slice
 * of its serialized bytes. Aggregate asks the subscriber for the session, then reads every part
 * inside a transaction scope, joins the bodies in SubMessageNumber order and deserializes the
 * result with the injected serializer. A failure to find a session, read its parts or deserialize
 * them ends in default(T) rather than an exception, and the cause is logged unless it was a
 * session timeout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CyvoFen.Framework.Azure.ServiceBus.Messages.Contracts;
using CyvoFen.Framework.Azure.ServiceBus.Topics.Contracts;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Serialization.Contracts;
using System.Linq;
using System.Threading;
using CyvoFen.Framework.Azure.ServiceBus.Contracts;
using CyvoFen.Framework.Core.Logging;
using System.Threading.Tasks;
using System.Transactions;

namespace CyvoFen.Framework.Azure.ServiceBus.Messages
{
    /// <summary>
    /// Message holder component which will aggregate and join together messages that came in from a topic subscription.
    /// *IMPORTANT* - This Aggregator will only work under the condition that the subscribed node is a formatted message.
    /// </summary>
    /// <typeparam name="T">Message Type</typeparam>
    public class MessageAggregator<T> : IMessageAggregator<T>
    {
        private readonly IMessageSubscriber<T> _messageSubscriber;
        private readonly TimeSpan _aggregationTransactionTimeout;
        private readonly ISerializer _serializer;

        public MessageAggregator(IMessageSubscriber<T> messageSubscriber, ISerializer serializer, TimeSpan aggregationTransactionTimeout)
        {
            _messageSubscriber = messageSubscriber.ThrowIfNull(nameof(messageSubscriber));
            _serializer = serializer.ThrowIfNull(nameof(serializer));
            // The timeout bounds the transaction scope used for each aggregation, and ThrowIf gets
            // a predicate that flags zero, MinValue and MaxValue.
            _aggregationTransactionTimeout = aggregationTransactionTimeout.ThrowIf(nameof(aggregationTransactionTimeout),
                                                timeSpan => timeSpan == TimeSpan.Zero || timeSpan == TimeSpan.MinValue || timeSpan == TimeSpan.MaxValue);
        }

        public async Task<T> Aggregate(CancellationToken ct, string sessionId)
        {
            this.Log().TraceFormat($"Started message aggregation process for Session with id {{0}}", sessionId);
            var messageSession = await GetSafeSession(ct, token => _messageSubscriber.GetSession(token, sessionId));

            // A null session means none was available or retrieval failed, so the caller receives
            // default(T).
            if (messageSession != null)
            {
                this.Log().Trace("Session successfully retrieved");
                return await AggreateSessionMessage(ct, messageSession);
            }

            return default(T);
        }

        /// <summary>
        /// Runs the subscriber call and turns any exception into a null session; TimeoutException
        /// is treated as the normal no-session-waiting outcome and is not logged.
        /// </summary>
        private async Task<IServiceBusSession> GetSafeSession(CancellationToken ct, Func<CancellationToken, Task<IServiceBusSession>> subscriberFunc)
        {
            try
            {
                return await subscriberFunc(ct);
            }
            catch (TimeoutException)
            {
                //Means that no session was found
            }
            catch (Exception ex)
            {
                this.Log().Error("An error has occurred when retrieving Service Bus messages", ex);
            }

            return null;
        }

        private async Task<T> AggreateSessionMessage(CancellationToken ct, IServiceBusSession session)
        {
            var aggregatedMessage = default(T);

            try
            {
                this.Log().TraceFormat($"Starting message aggregation process for session {{0}}", session.Id);

                // TransactionScopeAsyncFlowOption.Enabled lets the ambient transaction follow the
                // awaits in ProcessSubMessages; without it the transaction would not flow across
                // continuations.
                using (var transactionScope = new TransactionScope(TransactionScopeOption.Required, _aggregationTransactionTimeout, TransactionScopeAsyncFlowOption.Enabled))
                {

                    // Complete is called only when a non-null result comes back; otherwise the
                    // scope is disposed without Complete, which rolls the transaction back.
                    if ((aggregatedMessage = await ProcessSubMessages(ct, session)) != null)
                    {
                        this.Log().Trace("Message was successfully aggregated from Service Bus");

                        transactionScope.Complete();
                        return aggregatedMessage;
                    }
                }

                this.Log().TraceFormat($"Transaction scope for message aggregation ended without retrieving a message for session {{0}}", session.Id);
            }
            catch (Exception ex)
            {
                this.Log().ErrorFormat($"An error occurred while aggregating messages for session {{0}}", ex, session.Id);
            }

            return aggregatedMessage;
        }

        /// <summary>
        /// Receives parts one at a time and completes each as it arrives, until the number read
        /// reaches the SubMessageTotal property of the latest part.
        /// </summary>
        private async Task<T> ProcessSubMessages(CancellationToken ct, IServiceBusSession session)
        {
            var receivedSubMessages = new List<IServiceBusMessage<Stream>>();
            bool isSessionAbandoned = false;
            int sessionMessagesCount = 0;

            do
            {
                var sessionSubMessage = await session.Receive<Stream>(ct);

                // A null receive ends the loop as a failure, so parts already completed are not
                // joined and default(T) is returned.
                if (sessionSubMessage == null)
                {
                    this.Log().Debug("Finished reading sub messages for session " + session.Id + " without a count.");
                    isSessionAbandoned = true;
                    break;
                }

                // A part without a session id is abandoned back to the subscription, and the read
                // also ends with no result.
                if (String.IsNullOrWhiteSpace(sessionSubMessage.SessionId))
                {
                    this.Log().Trace("Abandoned sub message for session. SessionId is missing");
                    isSessionAbandoned = true;
                    await sessionSubMessage.Abandon(ct);
                    break;
                }

                this.Log().TraceFormat($"Session {{0}} sub message number {{1}}", session.Id, sessionMessagesCount);
                receivedSubMessages.Add(sessionSubMessage);
                await sessionSubMessage.Complete(ct);
                sessionMessagesCount++;

                // Example: with SubMessageTotal 3 the loop stops after the third completed part,
                // when sessionMessagesCount reaches 3; a total of 0 or 1 stops it after the first.
                var messageCount = (int)sessionSubMessage.Properties["SubMessageTotal"];

                if (sessionMessagesCount >= messageCount)
                {
                    this.Log().Trace("Finished reading " + sessionMessagesCount + " sub messages in session " + session.Id);

                    break;
                }

            } while (true);

            if (!isSessionAbandoned && receivedSubMessages.Count > 0)
            {
                // Pre-sizes the buffer to the combined body length so the copies below fit without
                // the stream growing.
                int bufferSize = receivedSubMessages.Sum(subMessage => (int)subMessage.Body.Length);

                using (var messageStreamBuilder = new MemoryStream(bufferSize))
                {
                    // Receive order is not relied on, so parts are joined by SubMessageNumber;
                    // parts numbered 2, 0, 1 are copied as 0, 1, 2.
                    foreach (var subMessage in receivedSubMessages.OrderBy(subMessage => (int)subMessage.Properties["SubMessageNumber"]))
                    {
                        await subMessage.Body.CopyToAsync(messageStreamBuilder, bufferSize, ct);
                    }

                    // Rewinds so the serializer reads from the first byte.
                    messageStreamBuilder.Position = 0;
                    return _serializer.Deserialize<T>(messageStreamBuilder);
                }
            }
            else
            {
                this.Log().Debug("Finished reading session " + session.Id + " with no result.");
                return default(T);
            }
        }
    }
}

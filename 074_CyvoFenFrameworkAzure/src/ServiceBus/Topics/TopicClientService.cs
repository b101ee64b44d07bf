/*
 * Publishes messages of type T to one Service Bus topic through a single TopicClient. Every send
 * builds a BrokeredMessage, applies the caller's properties, then hands the message id, session,
 * partition key, enqueue delay and timestamp to SetDefaultMessageProperties from the base class
 * before sending, and it checks the cancellation token only afterwards. Object bodies go through
 * Send, SendBatch and SendSubMessage, and raw streams go through the Stream variants. The
 * sub-message methods work with the splitter and aggregator to carry one large payload across
 * several messages in a session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ServiceBus.Messaging;
using CyvoFen.Framework.Azure.ServiceBus.Contracts;
using CyvoFen.Framework.Azure.ServiceBus.Topics.Contracts;
using CyvoFen.Framework.Core.Extensions;
using System.Linq;
using CyvoFen.Framework.Core.Logging;

namespace CyvoFen.Framework.Azure.ServiceBus.Topics
{
    /// <summary>
    /// A wrapper around Microsoft.ServiceBus.Messaging.TopicClient
    /// </summary>
    public class TopicClientService<T> : MessagePublisherBase, IMessagePublisher<T>, IDisposable
    {
        private TopicClient _topicClient;

        /// <summary>
        /// The delay in minutes is handed to every send; negative values are flagged in the
        /// constructor, and zero is the default.
        /// </summary>
        private double _messageEnqueueMinuteDelay;

        public TopicClientService(string connectionString, string topicPath, double messageEnqueueMinuteDelay = 0d)
        {
            connectionString.ThrowIfNullOrWhiteSpace(nameof(connectionString));
            topicPath.ThrowIfNullOrWhiteSpace(nameof(topicPath));

            this._messageEnqueueMinuteDelay = messageEnqueueMinuteDelay.ThrowIf(nameof(_messageEnqueueMinuteDelay), delay => delay < 0d);
            _topicClient = TopicClient.CreateFromConnectionString(connectionString, topicPath);
        }

        #region MessageFormatterBase

        public Task Send(CancellationToken ct, T body)
        {
            // The explicit null selects the overload with optional parameters; without it the call
            // would bind back to this two-argument method and recurse.
            return Send(ct, body, null);
        }

        public async Task Send(CancellationToken ct,
                               T body,
                               string messageId = null,
                               string sessionId = null,
                               string partitionKey = null,
                               IDictionary<string, dynamic> properties = null)
        {
            // Stream bodies are refused here because BrokeredMessage(object) serializes its body;
            // streams must go through SendStream, which passes them as raw content.
            typeof(T).ThrowIf(nameof(body), bodyType => bodyType == typeof(Stream), "Body property is of type Stream. Use SendStream instead.");

            var serviceBusMessage = new BrokeredMessage(body);
            SetProperties(properties, serviceBusMessage);
            SetDefaultMessageProperties(serviceBusMessage, messageId, sessionId, partitionKey, _messageEnqueueMinuteDelay, DateTime.UtcNow);
            await _topicClient.SendAsync(serviceBusMessage);

            // The token is not given to SendAsync, so a cancelled token surfaces only after the
            // message has been sent.
            ct.ThrowIfCancellationRequested();
        }
        
        public async Task SendBatch(CancellationToken ct, IEnumerable<KeyValuePair<string, T>> messageBodyEnumerable, string sessionId = null, string partitionKey = null)
        {
            // One timestamp is shared, so every message in the batch gets the same enqueue time;
            // each pair's Key becomes the message id, and custom properties are not applied.
            var messageEnqueueTime = DateTime.UtcNow;
            var serviceBusMessages = messageBodyEnumerable.Select(pair =>
            {
                typeof(T).ThrowIf(nameof(messageBodyEnumerable), bodyType => bodyType == typeof(Stream), "messageBodyEnumerable contains a value which is of type Stream. Please all values of messageBodyEnumerable to Stream and use SendStream instead.");

                var serviceBusMessage = new BrokeredMessage(pair.Value);
                SetDefaultMessageProperties(serviceBusMessage, pair.Key, sessionId, partitionKey, _messageEnqueueMinuteDelay, messageEnqueueTime);
                return serviceBusMessage;
            }).ToArray();

            await _topicClient.SendBatchAsync(serviceBusMessages);

            ct.ThrowIfCancellationRequested();
        }

        #endregion

        #region Streaming Sends

        public async Task SendStream(CancellationToken ct,
                                    Stream stream,
                                    bool ownsStream,
                                    string messageId = null,
                                    string sessionId = null,
                                    IDictionary<string, dynamic> properties = null)
        {
            // ownsStream decides whether the BrokeredMessage disposes the stream when it is
            // disposed itself; stream sends set no partition key.
            var serviceBusMessage = new BrokeredMessage(stream, ownsStream);
            SetProperties(properties, serviceBusMessage);
            SetDefaultMessageProperties(serviceBusMessage, messageId, sessionId, null, _messageEnqueueMinuteDelay, DateTime.UtcNow);
            await _topicClient.SendAsync(serviceBusMessage);

            ct.ThrowIfCancellationRequested();
        }

        #endregion

        #region Standard Message Splitter

        public async Task SendSubMessage(CancellationToken ct, T body, string sessionId, int subMessageNumber, int subMessagesTotal, IDictionary<string, dynamic> properties = null)
        {
            typeof(T).ThrowIf(nameof(body), bodyType => bodyType == typeof(Stream), "Body property is of type Stream. Use SendSubMessageStream instead.");
            var serviceBusMessage = new BrokeredMessage(body);
            SetProperties(properties, serviceBusMessage);
            // The aggregator needs every part in the same session, carrying SubMessageNumber and
            // SubMessageTotal properties; the number and total passed here go to
            // SetDefaultMessageProperties for that.
            SetDefaultMessageProperties(serviceBusMessage, null, sessionId, null, _messageEnqueueMinuteDelay, DateTime.UtcNow, subMessageNumber, subMessagesTotal);
            await _topicClient.SendAsync(serviceBusMessage);

            ct.ThrowIfCancellationRequested();
        }


        public async Task SendSubMessageStream(CancellationToken ct,
                                            Stream stream,
                                            bool ownsStream,
                                            string sessionId,
                                            int subMessageNumber,
                                            int subMessagesTotal,
                                            string messageId = null,
                                            IDictionary<string, dynamic> properties = null)
        {
            // Works like SendSubMessage but for a stream chunk from the splitter; send every chunk
            // of one payload with the same sessionId and the shared total.
            var serviceBusMessage = new BrokeredMessage(stream, ownsStream);
            SetProperties(properties, serviceBusMessage);
            SetDefaultMessageProperties(serviceBusMessage, messageId, sessionId, null, _messageEnqueueMinuteDelay, DateTime.UtcNow, subMessageNumber, subMessagesTotal);
            await _topicClient.SendAsync(serviceBusMessage);

            ct.ThrowIfCancellationRequested();
        }

        #endregion

        #region IDisposable Support    

        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Closes the client and nulls it; disposedValue turns repeated calls into no-ops,
                // and the instance cannot send afterwards.
                if (disposing)
                {
                    _topicClient.Close();
                    _topicClient = null;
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

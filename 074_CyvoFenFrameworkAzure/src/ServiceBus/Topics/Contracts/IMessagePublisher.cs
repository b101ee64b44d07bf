/*
 * Sending contract for typed messages. It covers single sends with an optional id, session,
 * partition key and properties, and batch sends of bodies paired with string keys. It also covers
 * raw stream sends and sub-message sends that carry a part number and a total, so the parts of one
 * payload can be tied together.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace CyvoFen.Framework.Azure.ServiceBus.Topics.Contracts
{
    public interface IMessagePublisher<T>
    {
        Task Send(CancellationToken ct, T body);

        Task Send(
            CancellationToken ct,
            T body,
            string messageId = null,
            string sessionId = null,
            string partitionKey = null,
            IDictionary<string, object> properties = null);

        /// <summary>
        /// The whole batch shares one session id and one partition key, and each body arrives
        /// paired with its own string key.
        /// </summary>
        Task SendBatch(
            CancellationToken ct,
            IEnumerable<KeyValuePair<string, T>> messageBodyEnumerable,
            string sessionId = null,
            string partitionKey = null);

        Task SendStream(
            CancellationToken ct,
            Stream stream,
            bool ownsStream,
            string messageId = null,
            string sessionId = null,
            IDictionary<string, object> properties = null);

        /// <summary>
        /// Unlike the other sends, sessionId has no default here, so every sub-message must name
        /// its session along with its number and the total.
        /// </summary>
        Task SendSubMessage(
            CancellationToken ct,
            T body,
            string sessionId,
            int subMessageNumber,
            int subMessagesTotal,
            IDictionary<string, object> properties = null);

        Task SendSubMessageStream(
            CancellationToken ct,
            Stream stream,
            bool ownsStream,
            string sessionId,
            int subMessageNumber,
            int subMessagesTotal,
            string messageId = null,
            IDictionary<string, object> properties = null);
    }
}

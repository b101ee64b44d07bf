/*
 * Wraps a MessageSession accepted through QueueClientService.GetSession. It exposes the session
 * id, Peek and Receive, which wrap non-null results in ServiceBusMessage<T>, and Abandon.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ServiceBus.Messaging;
using CyvoFen.Framework.Azure.ServiceBus.Contracts;
using CyvoFen.Framework.Core.Extensions;

namespace CyvoFen.Framework.Azure.ServiceBus {
    public class ServiceBusSession : IServiceBusSession {
        private readonly MessageSession _messageSession;

        public ServiceBusSession( MessageSession messageSession) {
            _messageSession = messageSession.ThrowIfNull("messageSession");
        }
        public string Id => _messageSession?.SessionId;

        /// <summary>
        /// Without a lock token there is nothing to release, so in that case Abandon does nothing.
        /// </summary>
        public async Task Abandon(CancellationToken ct ) {
            if (  _messageSession.LockToken.HasValue) {
                await _messageSession.AbandonAsync(_messageSession.LockToken.Value);
            }
        }

        /// <summary>
        /// Peek reads the next message without locking or removing it, and the caller chooses the
        /// body type T on each call.
        /// </summary>
        public async Task<IServiceBusMessage<T>> Peek<T>(CancellationToken ct ) {
            var message = await _messageSession.PeekAsync();
            if ( message != null ) return new ServiceBusMessage<T>( message);
            return null;
        }

        public async Task<IServiceBusMessage<T>> Receive<T>(CancellationToken ct) {
            var message = await _messageSession.ReceiveAsync();
            if (message != null) return new ServiceBusMessage<T>(message);
            return null;
        }
    }
}

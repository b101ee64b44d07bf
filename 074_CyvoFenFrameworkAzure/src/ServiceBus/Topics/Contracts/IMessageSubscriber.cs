/*
 * Receiving contract for a topic subscription: receive the next message from the main queue or
 * from the dead-letter queue, settle a message by abandoning, completing or dead-lettering it, or
 * open a session, for which sessionId is optional.
 */
using System.Threading;
using System.Threading.Tasks;

using CyvoFen.Framework.Azure.ServiceBus.Contracts;

namespace CyvoFen.Framework.Azure.ServiceBus.Topics.Contracts
{
    public interface IMessageSubscriber<T>
    {
        Task Abandon(CancellationToken ct, IMessage<T> message);

        Task Complete(CancellationToken ct, IMessage<T> message);

        Task DeadLetter(CancellationToken ct, IMessage<T> message);

        Task<IServiceBusSession> GetSession(CancellationToken ct, string sessionId = null);

        Task<IMessage<T>> Receive(CancellationToken ct);

        Task<IMessage<T>> ReceiveFromDeadLetterQueue(CancellationToken ct);
    }
}

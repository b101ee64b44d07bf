/*
 * A session-aware message that its receiver settles by abandoning, completing or dead-lettering
 * it, and whose lock can be renewed.
 */
using System.Threading;
using System.Threading.Tasks;

namespace CyvoFen.Framework.Azure.ServiceBus.Contracts
{
    public interface IServiceBusMessage<T> : IMessage<T>
    {
        string SessionId { get; }

        Task Abandon(CancellationToken ct);

        Task Complete(CancellationToken ct);

        Task DeadLetter(CancellationToken ct);

        Task RenewLock(CancellationToken ct);
    }
}

/*
 * A session handle, identified by Id, that can peek at or receive the next typed message, or
 * abandon the session.
 */
using System.Threading;
using System.Threading.Tasks;

namespace CyvoFen.Framework.Azure.ServiceBus.Contracts
{
    public interface IServiceBusSession
    {
        string Id { get; }

        Task Abandon(CancellationToken ct);

        Task<IServiceBusMessage<T>> Peek<T>(CancellationToken ct);

        Task<IServiceBusMessage<T>> Receive<T>(CancellationToken ct);
    }
}

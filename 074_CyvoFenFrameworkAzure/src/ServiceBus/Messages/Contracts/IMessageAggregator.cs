/*
 * Produces one value of type T for the given session id, asynchronously and with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace CyvoFen.Framework.Azure.ServiceBus.Messages.Contracts
{
    public interface IMessageAggregator<T>
    {
        Task<T> Aggregate(CancellationToken ct, string sessionId);
    }
}

/*
 * Splits one message of any type into an array of streams, one per part.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace CyvoFen.Framework.Azure.ServiceBus.Messages.Contracts
{
    public interface IMessageSplitter
    {
        Task<Stream[]> Split<T>(CancellationToken ct, T message);
    }
}

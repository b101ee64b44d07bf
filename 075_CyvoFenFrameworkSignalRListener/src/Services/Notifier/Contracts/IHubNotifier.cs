/*
 * Generic contract for pushing a notification of type T, asynchronously with cancellation.
 */
namespace CyvoFen.Framework.SignalR.Listener.Services.Notifier.Contracts
{
    using System.Threading;
    using System.Threading.Tasks;

    public interface IHubNotifier<T>
    {
        Task Push(CancellationToken ct, T notification);
    }
}

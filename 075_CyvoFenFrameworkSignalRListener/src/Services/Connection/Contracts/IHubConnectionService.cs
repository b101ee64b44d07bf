/*
 * Declares the contract for a client connection to a SignalR hub: connecting with default or
 * explicit URL and reconnect settings, disconnecting, rejoining hub groups, reading connection
 * state, registering listeners and setting request headers.
 */
namespace CyvoFen.Framework.SignalR.Listener.Services.Connection.Contracts
{
    using Microsoft.AspNet.SignalR.Client;
    using CyvoFen.Framework.SignalR.Listener.Services.Listener.Contracts;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IHubConnectionService
    {
        #region properties

        string Name { get; }

        #endregion //properties

        #region methods

        Task Connect(CancellationToken ct);

        /// <summary>
        /// Connects to hub service with specific details
        /// </summary>
        /// <returns>Task Result</returns>
        Task Connect(CancellationToken ct, string url, bool isReconnectable);

        Task Disconnect(CancellationToken ct);

        Task ReJoinHubGroup(CancellationToken ct);

        ConnectionState GetConnectionState();
        bool GetReconnectFlag();
        /// <summary>
        /// Returns an IHubConnectionService rather than void, so several listener registrations can
        /// be chained in one expression.
        /// </summary>
        IHubConnectionService Register(IHubListener listener);
        void SetHeader(string key, string value);

        #endregion //methods
    }
}

/*
 * Contract for components that attach to a SignalR hub proxy, returning a disposable handle.
 */
namespace CyvoFen.Framework.SignalR.Listener.Services.Listener.Contracts
{
    using Microsoft.AspNet.SignalR.Client;
    using System;

    public interface IHubListener
    {
        #region methods

        IDisposable Listen(IHubProxy hubProxy);

        #endregion //methods
    }
}

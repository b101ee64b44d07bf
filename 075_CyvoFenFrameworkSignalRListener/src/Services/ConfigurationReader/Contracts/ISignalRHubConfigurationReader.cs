using CyvoFen.Framework.SignalR.Listener.Configuration.Hub.Contracts;

namespace CyvoFen.Framework.SignalR.Listener.Services.ConfigurationReader.Contracts
{
    /// <summary>
    /// GetConfiguration returns the hubs section only after checking it, and throws
    /// InvalidOperationException when the hub list is not valid.
    /// </summary>
    public interface ISignalRHubConfigurationReader
    {
        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <returns>
        /// IHubsSection
        /// </returns>
        IHubsSection GetConfiguration();
    }
}

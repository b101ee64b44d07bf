namespace CyvoFen.Framework.SignalR.Listener.Configuration.Hub.Contracts
{
    /// <summary>
    /// Gives read access to the configured hubs without exposing the configuration section type.
    /// </summary>
    public interface IHubsSection
    {
        /// <summary>
        /// Gets the hubs.
        /// </summary>
        /// <value>
        /// The hubs.
        /// </value>
        IHubElement[] Hubs { get; }
    }
}

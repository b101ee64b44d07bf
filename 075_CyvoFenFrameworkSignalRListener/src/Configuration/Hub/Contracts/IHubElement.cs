namespace CyvoFen.Framework.SignalR.Listener.Configuration.Hub.Contracts
{
    /// <summary>
    /// These values come from one configured hub; Name and Url are required by the reader, while
    /// GroupName may be empty, which skips group join and leave.
    /// </summary>
    public interface IHubElement
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }        
        
        /// <summary>
        /// Gets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        string Url { get; }
        
        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        /// <value>
        /// The name of the group.
        /// </value>
        string GroupName { get; }
        
        /// <summary>
        /// Gets a value indicating whether this instance is reconnectable hub.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is reconnectable hub; otherwise, <c>false</c>.
        /// </value>
        bool IsReconnectableHub { get; }
    }
}

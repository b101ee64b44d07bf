/*
 * Maps a configuration section whose required "hubs" child holds HubElement entries, and exposes
 * them as an IHubElement array built anew on each read of Hubs.
 */
using System.Configuration;
using System.Linq;
using CyvoFen.Framework.SignalR.Listener.Configuration.Hub.Contracts;

namespace CyvoFen.Framework.SignalR.Listener.Configuration.Hub
{
    /// <seealso cref="System.Configuration.ConfigurationSection" />
    /// <seealso cref="CyvoFen.Framework.SignalR.Listener.Configuration.Hub.Contracts.IHubsSection" />
    public class HubsSection : ConfigurationSection, IHubsSection
    {        
        /// <summary>
        /// The property attribute and both indexer lookups use this key, so they stay in step.
        /// </summary>
        private const string HubsTag = "hubs";

        /// <summary>
        /// Gets the hubs.
        /// </summary>
        /// <value>
        /// The hubs.
        /// </value>
        [ConfigurationProperty(HubsTag, IsRequired = true)]
        [ConfigurationCollection(typeof(HubConfigurationCollection<HubElement>))]
        private HubConfigurationCollection<HubElement> HubCollection
        {
            // A null indexer result falls back to a new empty collection, so Hubs returns an empty
            // array instead of throwing.
            get => (HubConfigurationCollection<HubElement>) base[HubsTag] ?? new HubConfigurationCollection<HubElement>();
            set => base[HubsTag] = value;
        }

        /// <summary>
        /// Gets the hubs.
        /// </summary>
        /// <value>
        /// The hubs.
        /// </value>
        public IHubElement[] Hubs => HubCollection.Cast<IHubElement>().ToArray();        
    }
}

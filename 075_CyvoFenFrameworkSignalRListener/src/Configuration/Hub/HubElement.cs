/*
 * Maps one entry of a hubs configuration collection onto IHubElement. It reads a required name,
 * which is also the collection key, a required url, an optional group name and a reconnect flag.
 * Each attribute name is kept in one constant shared by the attribute and the getter.
 */
using System.Configuration;
using CyvoFen.Framework.SignalR.Listener.Configuration.Hub.Contracts;

namespace CyvoFen.Framework.SignalR.Listener.Configuration.Hub
{
    /// <summary>
    /// One configured hub of the "hubs" collection.
    /// </summary>
    public class HubElement : ConfigurationElement, IHubElement
    {
        private const string NameTag = "name";
        private const string UrlTag = "url";
        private const string GroupNameTag = "groupName";
        private const string IsReconnectableTag = "isReconnectable";

        [ConfigurationProperty(NameTag, IsRequired = true, IsKey = true)]
        public string Name => (string) base[NameTag];

        [ConfigurationProperty(UrlTag, IsRequired = true)]
        public string Url => (string) base[UrlTag];

        [ConfigurationProperty(GroupNameTag, IsRequired = false)]
        public string GroupName => (string) base[GroupNameTag];

        /// <summary>
        /// An entry without isReconnectable reads as true, so a hub counts as reconnectable unless
        /// the attribute turns it off.
        /// </summary>
        [ConfigurationProperty(IsReconnectableTag, IsRequired = false, DefaultValue = true)]
        public bool IsReconnectableHub => (bool) base[IsReconnectableTag];
    }
}

using System.Configuration;
using CyvoFen.Framework.SignalR.Listener.Configuration.Hub.Contracts;


namespace CyvoFen.Framework.SignalR.Listener.Configuration.Hub
{
    /// <seealso cref="System.Configuration.ConfigurationElementCollection" />
    public class HubConfigurationCollection<T> : ConfigurationElementCollection where T : ConfigurationElement, IHubElement, new()
    {
        /// <summary>
        /// When overridden in a derived class, creates a new <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </summary>
        /// <returns>
        /// A new <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </returns>
        protected override ConfigurationElement CreateNewElement()
        {
            // The collection creates elements of the concrete hub type T so that each element also
            // exposes IHubElement.
            return new T();
        }

        /// <summary>
        /// When overridden in a derived class, gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement"/> to return the key for.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // The hub name is the element key, so two hubs with the same name count as one entry.
            return ((T) element).Name;
        }
    }
}

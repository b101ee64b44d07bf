using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using CyvoFen.Framework.Core.Configuration;
using CyvoFen.Framework.Core.Logging;
using CyvoFen.Framework.SignalR.Listener.Configuration.Hub;
using CyvoFen.Framework.SignalR.Listener.Configuration.Hub.Contracts;
using CyvoFen.Framework.SignalR.Listener.Services.ConfigurationReader.Contracts;
using CyvoFen.Framework.SignalR.Listener.Services.ConfigurationReader.Exceptions;


namespace CyvoFen.Framework.SignalR.Listener.Services.ConfigurationReader
{
    /// <seealso cref="CyvoFen.Framework.SignalR.Listener.Services.ConfigurationReader.Contracts.ISignalRHubConfigurationReader" />
    /// <seealso cref="CyvoFen.Framework.Core.Configuration.ConfigurationReaderBase{CyvoFen.Framework.SignalR.Listener.Services.ConfigurationReader.Exceptions.SignalRHubConfigurationException}" />
    public class SignalRHubConfigurationReader : ConfigurationReaderBase<SignalRHubConfigurationException>, ISignalRHubConfigurationReader
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignalRHubConfigurationReader" /> class.
        /// </summary>
        public SignalRHubConfigurationReader() : base("signalR.hubs")
        {
        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <returns>
        /// IHubsSection
        /// </returns>
        /// <exception cref="System.InvalidOperationException">Invalid SignalR Hub configuration</exception>
        public IHubsSection GetConfiguration()
        {
            // The base reader is constructed with the section name "signalR.hubs", so this loads
            // that section of the application configuration as a HubsSection.
            var section = Read<HubsSection>();

            // Validation runs before the section is returned, so callers never receive a section
            // with no hubs or with a hub lacking a name or URL.
            if (!IsHubConfigurationValid(section.Hubs))
            {
                throw new InvalidOperationException("Invalid SignalR Hub configuration");
            }

            return section;
        }

        /// <summary>
        /// Determines whether [is hub configuration valid] [the specified hubs].
        /// </summary>
        /// <param name="hubs">The hubs.</param>
        /// <returns>
        /// true if [is hub configuration valid] [the specified hubs]; otherwise, false.
        /// </returns>
        private bool IsHubConfigurationValid(IEnumerable<IHubElement> hubs)
        {
            // A null or empty hub list counts as invalid, because Any() on an empty sequence is
            // false and the method then returns false.
            if ((hubs ?? Enumerable.Empty<IHubElement>()).Any())
            {
                // Null entries are skipped rather than rejected, so a list holding only nulls
                // passes, since All() over an empty sequence is true.
                return hubs.Where(config => config != null).All(config => !string.IsNullOrEmpty(config.Name)
                                                                          && !string.IsNullOrEmpty(config.Url));
            }

            return false;
        }
    }
}

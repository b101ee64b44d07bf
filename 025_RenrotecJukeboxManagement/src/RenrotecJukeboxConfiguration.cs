/*
 * Reads the jukebox settings once, in the constructor, through the configuration manager, and
 * exposes them through IJukeboxConfiguration.
 */
using Renrotec.ConfigurationManagement;
using Renrotec.DAL.DTO.Configuration;
using System;

namespace Renrotec.JukeboxManagement
{
    internal sealed class RenrotecJukeboxConfiguration : IJukeboxConfiguration
    {
        public RenrotecJukeboxConfiguration(IConfigurationManager configurationManager)
        {
            // The values are copied once here. The private setters keep them fixed afterwards, so
            // later changes to stored configuration are not seen by this instance.
            var configuration = configurationManager.GetJukeboxConfiguration();
            IsEnabled = configuration.IsEnabled;
            iJukeboxHostId = configuration.iJukeboxHostId;
            iJukeboxApiKey = configuration.iJukeboxApiKey;
            iJukeboxHostUrl = configuration.iJukeboxHostUrl;
            iJukeboxPlayerUrl = configuration.iJukeboxPlayerUrl;
        }

        public bool IsEnabled { get; private set; }
        public Uri iJukeboxHostUrl { get; private set; }
		public Uri iJukeboxPlayerUrl { get; private set; }
		public string iJukeboxHostId { get; private set; }
        public string iJukeboxApiKey { get; private set; }
    }
}

/*
 * Declares the jukebox settings: an enabled switch, host and player URLs, a host id and an API
 * key.
 */
using System;

namespace Renrotec.JukeboxManagement
{
    public interface IJukeboxConfiguration
    {
        bool IsEnabled { get; }
        Uri iJukeboxHostUrl { get; }
		Uri iJukeboxPlayerUrl { get; }
		string iJukeboxHostId { get; }
        string iJukeboxApiKey { get; }
    }
}

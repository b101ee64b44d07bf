using Renrotec.Common.Exceptions;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement.Messages
{
    /// <summary>
    /// Envelope for the currently playing track.
    /// </summary>
    internal sealed class NowPlayingResponse
    {
        public Response response { get; set; }

        internal sealed class Response
        {
            public StatusInt status { get; set; }

            /// <summary>
            /// holds information on the track playing. (See object: now_playing_track_details)
            /// </summary>
            public Track now_playing { get; set; }
        }
    }
}

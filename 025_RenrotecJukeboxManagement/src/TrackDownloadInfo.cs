using Renrotec.Common.Exceptions;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement
{
    /// <summary>
    /// Reply describing the next track file to fetch and whether it came from the request queue.
    /// </summary>
    public class TrackDownloadInfo
    {
        [JsonProperty("session_status")]
        public bool SessionStatus { get; set; }

        /// <summary>
        /// MEDIA_URL to download the track file
        /// "MEDIA_URL/tracks/6bdfd32226f7a863a77aa5cc389528fd.mp3".
        /// </summary>
        [JsonProperty("media_location")]
		public string MediaLocation { get; set; }

        /// <summary>
        /// The track ID of the track that is being played.
        /// </summary>
        [JsonProperty("track_id")]
		public int TrackId { get; set; }

        /// <summary>
        /// if next song played from the request queue these will have values else 0.
        /// </summary>
        [JsonProperty("queue_id")]
		public int QueueId { get; set; }

        /// <summary>
        /// Indicates if song requested.
        /// </summary>
        [JsonProperty("requested")]
		public bool Requested { get; set; }
    }
}

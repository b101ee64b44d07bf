/*
 * Deserialization shape for an offline content reply: a boolean status, a track total, a
 * last-updated time and the list of downloads. The list arrives under the JSON key "0", which the
 * zero property maps to.
 */
using System;
using System.Collections.Generic;
using Renrotec.Common.Exceptions;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement.Messages
{
    internal sealed class OfflineContentResponse
    {
        public Response response { get; set; }

        internal sealed class Response
        {
            public StatusBoolean status { get; set; }

            public int total_tracks { get; set; }

            /// <summary>
            /// If the key is absent, this keeps default(DateTime), the minimum date value.
            /// </summary>
            public DateTime last_updated_date { get; set; }

            /// <summary>
            /// List of offline track's download path.
            /// </summary>
            [JsonProperty("0")]
            public List<OfflineTrack> zero { get; set; }
        }

        /// <summary>
        /// Each download entry is an object holding one offline_content string, not a bare string.
        /// </summary>
        internal class OfflineTrack
        {
            /// <summary>
            /// MEDIA_URL to download the track file
            /// </summary>
            public string offline_content { get; set; }
        }
    }
}

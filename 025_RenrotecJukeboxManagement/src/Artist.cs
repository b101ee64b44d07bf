/*
 * Artist is a record of an artist's id, name and image, readable by both DataContract
 * serialization and Newtonsoft.Json under snake_case keys.
 */
using Renrotec.Common.Exceptions;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement
{
    [DataContract]
    [JsonObject]
    public sealed class Artist
    {
        [DataMember]
        [JsonProperty("artist_id")]
        public int ArtistId { get; set; }

        [DataMember]
        [JsonProperty("artist_name")]
        public string ArtistName { get; set; }

        [DataMember]
        [JsonProperty("artist_image")]
        public string ArtistImage { get; set; }
    }
}

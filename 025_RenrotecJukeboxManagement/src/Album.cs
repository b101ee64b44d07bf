/*
 * Album is a flat record that both DataContract serialization and Newtonsoft.Json can read and
 * write, under snake_case JSON keys. It carries the artist's and genre's ids, names and image
 * alongside the album's own, so one object holds all three.
 */
using Renrotec.Common.Exceptions;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement
{
    [DataContract]
    [JsonObject]
    public sealed class Album
    {
        [DataMember]
        [JsonProperty("album_id")]
        public int AlbumId { get; set; }

        [DataMember]
        [JsonProperty("album_name")]
        public string AlbumName { get; set; }

        [DataMember]
        [JsonProperty("album_cover")]
        public string AlbumCover { get; set; }

        [DataMember]
        [JsonProperty("artist_id")]
        public int ArtistId { get; set; }

        [DataMember]
        [JsonProperty("artist_name")]
        public string ArtistName { get; set; }

        [DataMember]
        [JsonProperty("artist_image")]
        public string ArtistImage { get; set; }

        [DataMember]
        [JsonProperty("genre_id")]
        public int GenreId { get; set; }

        [DataMember]
        [JsonProperty("genre_name")]
        public string GenreName { get; set; }
    }
}

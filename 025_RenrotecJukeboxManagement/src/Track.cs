/*
 * Track is a flat record of one track with its artist, genre and album identity, readable by
 * DataContract serialization and Newtonsoft.Json. Both cover properties read and write the same
 * backing field, so a JSON reply that carries either album_cover or album_image fills the same
 * value.
 */
using Renrotec.Common.Exceptions;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement
{
    [DataContract]
    [JsonObject]
    public sealed class Track
    {
        /// <summary>
        /// Backing store shared by AlbumCover and AlbumImage. If a JSON object holds both keys, the
        /// one read later overwrites the earlier one.
        /// </summary>
        private string _albumCover;

        [DataMember]
        [JsonProperty("track_id")]
        public int TrackId { get; set; }

        [DataMember]
        [JsonProperty("track_title")]
        public string TrackTitle { get; set; }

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

        [DataMember]
        [JsonProperty("album_id")]
        public int AlbumId { get; set; }

        [DataMember]
        [JsonProperty("album_name")]
        public string AlbumName { get; set; }

        /// <summary>
        /// The MEDIA_URL that references the location of the cover
        /// </summary>
        [DataMember]
        [JsonProperty("album_cover")]
        public string AlbumCover 
        {
            get 
            {
                return _albumCover;
            }
            set 
            {
                _albumCover = value;
            }
        }

        /// <summary>
        /// The MEDIA_URL link that hold the appropriate album cover artwork
        /// </summary>
        [JsonProperty("album_image")]
        public string AlbumImage
        {
            // It returns the same field as AlbumCover, so JSON output writes the cover under both
            // keys. DataContract output writes only album_cover, because this property has no
            // DataMember attribute.
            get 
            {
                return _albumCover;
            }
            set 
            {
                _albumCover = value;
            }
        }
    }
}

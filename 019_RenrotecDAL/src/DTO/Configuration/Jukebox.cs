using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    /// <summary>
    /// Represents GAIN generic jukebox configuration object
    /// Also has obsolete iJukebox configuration which will be removed
    /// once all the test location are updated to use generic configuration
    /// Feb 19, 2016
    /// </summary>
    [DataContract]
    public class Jukebox
    {
        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        /// <summary>
        /// Uri members serialize as strings, and a malformed value fails on deserialization.
        /// </summary>
        [DataMember]
        public Uri ProxyUrl { get; set; }

        #region Obsolete properties
        /// <summary>
        /// The iJukebox properties are still data members, so removing them changes the contract.
        /// </summary>
        [DataMember]
        public Uri iJukeboxHostUrl { get; set; }

        [DataMember]
        public Uri iJukeboxPlayerUrl { get; set; }

        [DataMember]
        public string iJukeboxHostId { get; set; }

        [DataMember]
        public string iJukeboxApiKey { get; set; }
        #endregion
    }
}

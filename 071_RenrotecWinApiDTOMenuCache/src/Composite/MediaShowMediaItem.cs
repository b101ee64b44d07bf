/*
 * Holds one entry of a media show: a media item, its position and how many seconds it shows. Every
 * member except AccountId is a DataMember.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [DataContract]
    public class MediaShowMediaItem
    {
        [DataMember]
        public Guid MediaShowItemId { get; set; }
        [DataMember]
        public Guid MediaItemId { get; set; }
        [DataMember]
        public int DisplayOrder { get; set; }
        [DataMember]
        public int DisplaySeconds { get; set; }
        public Guid AccountId { get; set; }
    }
}

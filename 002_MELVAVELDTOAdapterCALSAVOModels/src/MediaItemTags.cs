/*
 * Serializable data contract attaching one free-text Tag to a media item. Several rows with the
 * same MediaItemId give one item several tags.
 */
using System;
using System.Data.Objects;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [Serializable]
    [DataContract]
    public partial class MediaItemTags
    {
        [DataMember]
        public System.Guid MediaItemTagId { get; set; }
        [DataMember]
        public System.Guid MediaItemId { get; set; }
        [DataMember]
        public string Tag { get; set; }
    }
}

/*
 * Serializable data contract placing a media item on a site's layout. DisplayOrder is a plain int,
 * so an unset value is serialized as 0 rather than left out.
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
    public partial class LayoutSiteMediaItems
    {
        [DataMember]
        public System.Guid LayoutSiteMediaItemId { get; set; }
        [DataMember]
        public System.Guid SiteId { get; set; }
        [DataMember]
        public System.Guid MediaItemId { get; set; }
        [DataMember]
        public int DisplayOrder { get; set; }
    }
}

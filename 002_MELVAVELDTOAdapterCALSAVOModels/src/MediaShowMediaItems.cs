/*
 * Serializable data contract for one media item entry, giving how many seconds it is displayed and
 * its position by DisplayOrder.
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
    public partial class MediaShowMediaItems
    {
        [DataMember]
        public System.Guid MediaShowMediaItemId { get; set; }
        [DataMember]
        public System.Guid MediaItemId { get; set; }
        /// <summary>
        /// Plain int, so an unset value reads as 0.
        /// </summary>
        [DataMember]
        public int DisplaySeconds { get; set; }
        [DataMember]
        public int DisplayOrder { get; set; }
    }
}

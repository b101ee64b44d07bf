/*
 * Serializable data contract for a media item presentation type: a name, a string ExternalCode,
 * and optional account, application and display type links.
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
    public partial class MediaItemPresentationTypes
    {
        [DataMember]
        public System.Guid MediaItemPresentationTypeId { get; set; }
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Unlike the Nullable&lt;int&gt; ExternalCode on the other contracts here, this one is a
        /// string, so the values are not interchangeable with theirs.
        /// </summary>
        [DataMember]
        public string ExternalCode { get; set; }
        [DataMember]
        public Nullable<System.Guid> AccountId { get; set; }
        [DataMember]
        public Nullable<System.Guid> ApplicationId { get; set; }
        [DataMember]
        public Nullable<short> Assignments { get; set; }
        [DataMember]
        public Nullable<System.Guid> MediaDisplayTypeId { get; set; }
    }
}
